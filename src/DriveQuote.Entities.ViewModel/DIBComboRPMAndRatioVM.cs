/*
 * Gives one combo pricing row five shapes: a listing row and an edit input on BaseEntityVM, a
 * create input with no base, a by-id view on LogUpdateVM, and a filter. The first four declare the
 * same nine nullable fields, so a new field has to be added to each of them to keep them matching.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class DIBComboRPMAndRatioVM : BaseEntityVM
    {
        public string? Combo { get; set; }
        public string? GBRR { get; set; }
        public string? Motor { get; set; }
        /// <summary>
        /// MotorFlange is the only integer field and Price the only decimal; the rest are strings.
        /// </summary>
        public int? MotorFlange { get; set; }
        public string? Stages { get; set; }
        public decimal? Price { get; set; }
        public string? Brake { get; set; }
        public string? RS { get; set; }
        public string? V { get; set; }
    }
    public class CreateDIBComboRPMAndRatioVM
    {
        public string? Combo { get; set; }
        public string? GBRR { get; set; }
        public string? Motor { get; set; }
        public int? MotorFlange { get; set; }
        public string? Stages { get; set; }
        public decimal? Price { get; set; }
        public string? Brake { get; set; }
        public string? RS { get; set; }
        public string? V { get; set; }
    }
    public class EditDIBComboRPMAndRatioVM : BaseEntityVM
    {
        public string? Combo { get; set; }
        public string? GBRR { get; set; }
        public string? Motor { get; set; }
        public int? MotorFlange { get; set; }
        public string? Stages { get; set; }
        public decimal? Price { get; set; }
        public string? Brake { get; set; }
        public string? RS { get; set; }
        public string? V { get; set; }
    }
    public class DIBComboRPMAndRatioByIdVM : LogUpdateVM
    {
        public string? Combo { get; set; }
        public string? GBRR { get; set; }
        public string? Motor { get; set; }
        public int? MotorFlange { get; set; }
        public string? Stages { get; set; }
        public decimal? Price { get; set; }
        public string? Brake { get; set; }
        public string? RS { get; set; }
        public string? V { get; set; }
    }
    /// <summary>
    /// Filters on Combo alone; the other fields cannot be used as criteria through this type.
    /// </summary>
    public class DIBComboRPMAndRatioByFilterVM
    {
        public string? Combo { get; set; }
    }
}
