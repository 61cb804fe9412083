/*
 * Gives a motor price row five shapes plus a small value-and-price pair: a listing row and an edit
 * input on BaseEntityVM, a create input with no base, a by-id view on LogUpdateVM, and a filter on
 * FrameSize. The first four share fifteen nullable fields: the frame size, four decimals and ten
 * flange integers.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class DIBMotorPriceVM : BaseEntityVM
    {
        public string? FrameSize { get; set; }
        public decimal? NonBrake { get; set; }
        public decimal? ExtraPrice { get; set; }
        /// <summary>
        /// BrakeOption is typed as a nullable decimal, like the price fields around it.
        /// </summary>
        public decimal? BrakeOption { get; set; }
        public decimal? BrakeOptionPrice { get; set; }
        /// <summary>
        /// Ten nullable int columns are suffixed 105 through 550. The suffixes live in the property
        /// names, so another one means adding a property to each of the four row types.
        /// </summary>
        public int? MotorFlange105 { get; set; }
        public int? MotorFlange120 { get; set; }
        public int? MotorFlange160 { get; set; }
        public int? MotorFlange200 { get; set; }
        public int? MotorFlange250 { get; set; }
        public int? MotorFlange300 { get; set; }
        public int? MotorFlange350 { get; set; }
        public int? MotorFlange400 { get; set; }
        public int? MotorFlange450 { get; set; }
        public int? MotorFlange550 { get; set; }
    }
    /// <summary>
    /// The create input has the same fields and no base class, so it has no id of its own.
    /// </summary>
    public class CreateDIBMotorPriceVM
    {
        public string? FrameSize { get; set; }
        public decimal? NonBrake { get; set; }
        public decimal? ExtraPrice { get; set; }
        public decimal? BrakeOption { get; set; }
        public decimal? BrakeOptionPrice { get; set; }
        public int? MotorFlange105 { get; set; }
        public int? MotorFlange120 { get; set; }
        public int? MotorFlange160 { get; set; }
        public int? MotorFlange200 { get; set; }
        public int? MotorFlange250 { get; set; }
        public int? MotorFlange300 { get; set; }
        public int? MotorFlange350 { get; set; }
        public int? MotorFlange400 { get; set; }
        public int? MotorFlange450 { get; set; }
        public int? MotorFlange550 { get; set; }
    }
    public class EditDIBMotorPriceVM : BaseEntityVM
    {
        public string? FrameSize { get; set; }
        public decimal? NonBrake { get; set; }
        public decimal? ExtraPrice { get; set; }
        public decimal? BrakeOption { get; set; }
        public decimal? BrakeOptionPrice { get; set; }
        public int? MotorFlange105 { get; set; }
        public int? MotorFlange120 { get; set; }
        public int? MotorFlange160 { get; set; }
        public int? MotorFlange200 { get; set; }
        public int? MotorFlange250 { get; set; }
        public int? MotorFlange300 { get; set; }
        public int? MotorFlange350 { get; set; }
        public int? MotorFlange400 { get; set; }
        public int? MotorFlange450 { get; set; }
        public int? MotorFlange550 { get; set; }
    }
    /// <summary>
    /// The by-id view is on LogUpdateVM rather than BaseEntityVM.
    /// </summary>
    public class DIBMotorPriceByIdVM : LogUpdateVM
    {
        public string? FrameSize { get; set; }
        public decimal? NonBrake { get; set; }
        public decimal? ExtraPrice { get; set; }
        public decimal? BrakeOption { get; set; }
        public decimal? BrakeOptionPrice { get; set; }
        public int? MotorFlange105 { get; set; }
        public int? MotorFlange120 { get; set; }
        public int? MotorFlange160 { get; set; }
        public int? MotorFlange200 { get; set; }
        public int? MotorFlange250 { get; set; }
        public int? MotorFlange300 { get; set; }
        public int? MotorFlange350 { get; set; }
        public int? MotorFlange400 { get; set; }
        public int? MotorFlange450 { get; set; }
        public int? MotorFlange550 { get; set; }
    }
    /// <summary>
    /// Filters on FrameSize only.
    /// </summary>
    public class DIBMotorPriceByFilterVM
    {
        public string? FrameSize { get; set; }
    }
    /// <summary>
    /// A lone text value with a nullable price, and no id or base class.
    /// </summary>
    public class BrakeMotorWithoutBrakePriceVM
    {
        public string? Value { get; set; }
        public decimal? Price { get; set; }
    }
}
