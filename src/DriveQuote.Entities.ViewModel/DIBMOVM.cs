/*
 * Describes per-frame pricing rows and small value-and-price pairs. A row appears as a listing
 * view, create and edit inputs, and a by-id view on LogUpdateVM, each with the same twelve
 * nullable fields, plus a FrameSize filter. The remaining types each pair a value, or an id and a
 * value, with at most one price.
 */
namespace DriveQuote.Entities.ViewModel
{
    /// <summary>
    /// Every field is nullable; FrameSize, BrakeSize and IndianCode are strings, and the other nine
    /// are decimals.
    /// </summary>
    public class ViewDIBMOVM : BaseEntityVM
    {
        public string? FrameSize { get; set; }
        public string? BrakeSize { get; set; }
        public decimal? HRHF { get; set; }
        public decimal? TFPrice { get; set; }
        public decimal? VFan { get; set; }
        public decimal? RSPrice { get; set; }
        public decimal? FKM { get; set; }
        public decimal? IP { get; set; }
        public decimal? TwoW { get; set; }
        public decimal? C { get; set; }
        public string? IndianCode { get; set; }
        public decimal? GST { get; set; }
    }
    public class CreateDIBMOVM
    {
        public string? FrameSize { get; set; }
        public string? BrakeSize { get; set; }
        public decimal? HRHF { get; set; }
        public decimal? TFPrice { get; set; }
        public decimal? VFan { get; set; }
        public decimal? RSPrice { get; set; }
        public decimal? FKM { get; set; }
        public decimal? IP { get; set; }
        public decimal? TwoW { get; set; }
        public decimal? C { get; set; }
        public string? IndianCode { get; set; }
        public decimal? GST { get; set; }
    }
    public class EditDIBMOVM : BaseEntityVM
    {
        public string? FrameSize { get; set; }
        public string? BrakeSize { get; set; }
        public decimal? HRHF { get; set; }
        public decimal? TFPrice { get; set; }
        public decimal? VFan { get; set; }
        public decimal? RSPrice { get; set; }
        public decimal? FKM { get; set; }
        public decimal? IP { get; set; }
        public decimal? TwoW { get; set; }
        public decimal? C { get; set; }
        public string? IndianCode { get; set; }
        public decimal? GST { get; set; }
    }
    public class DIBMOByIdVM : LogUpdateVM
    {
        public string? FrameSize { get; set; }
        public string? BrakeSize { get; set; }
        public decimal? HRHF { get; set; }
        public decimal? TFPrice { get; set; }
        public decimal? VFan { get; set; }
        public decimal? RSPrice { get; set; }
        public decimal? FKM { get; set; }
        public decimal? IP { get; set; }
        public decimal? TwoW { get; set; }
        public decimal? C { get; set; }
        public string? IndianCode { get; set; }
        public decimal? GST { get; set; }
    }
    /// <summary>
    /// Filters on FrameSize only.
    /// </summary>
    public class ViewDIBMOByFilterVM
    {
        public string? FrameSize { get; set; }
    }
    /// <summary>
    /// Pairs a non-nullable int Id with a BrakeSize string and has no price.
    /// </summary>
    public class BreakSizeVM
    {
        public int Id { get; set; }
        public string? BrakeSize { get; set; }
    }
    /// <summary>
    /// Uses the same id-and-text pairing for HRPositionValue.
    /// </summary>
    public class HRPositionVM
    {
        public int Id { get; set; }
        public string? HRPositionValue { get; set; }
    }
    /// <summary>
    /// HRHFPriceVM, TFPriceVM, VfanPriceVM, RSPriceVM, TwoWPriceVM and CPriceVM share one pattern:
    /// a text value and a nullable price, so a null price is distinct from zero.
    /// </summary>
    public class HRHFPriceVM
    {
        public string? HRHFValue { get; set; }
        public decimal? HRHFPrice { get; set; }
    }
    public class TFPriceVM
    {
        public string? TFValue { get; set; }
        public decimal? TFPrice { get; set; }
    }
    public class VfanPriceVM
    {
        public string? VfanValue { get; set; }
        public decimal? VFanPrice { get; set; }
    }
    public class RSPriceVM
    {
        public string? RSValue { get; set; }
        public decimal? RSPrice { get; set; }
    }
    /// <summary>
    /// Unlike the plain pairs, this type holds two text values, one price and a CalculatePrice flag
    /// that defaults to false.
    /// </summary>
    public class SpecialLubricantPriceVM
    {
        public string? SPLubricantValue { get; set; }
        public string? MotorSideOilSealValue { get; set; }
        public decimal? FKMPrice { get; set; }
        public bool CalculatePrice { get; set; }
    }
    /// <summary>
    /// Like the lubricant type, it carries a CalculatePrice flag that defaults to false beside its
    /// value and price.
    /// </summary>
    public class IPPriceVM
    {
        public string? IPValue { get; set; }
        public decimal? IPPrice { get; set; }
        public bool CalculatePrice { get; set; }
    }
    public class TwoWPriceVM
    {
        public string? TwoWValue { get; set; }
        public decimal? TwoWPrice { get; set; }
    }
    public class CPriceVM
    {
        public string? CValue { get; set; }
        public decimal? CPrice { get; set; }
    }
}
