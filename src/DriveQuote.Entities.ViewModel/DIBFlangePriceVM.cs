/*
 * Gives a flange price row the same three nullable fields in a listing row, a create input, an
 * edit input and a by-id view on LogUpdateVM, plus a filter.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class DIBFlangePriceVM : BaseEntityVM
    {
        public string? FrameSize { get; set; }
        public int? B5FlangeRingTanNo { get; set; }
        public decimal? NonBrakePrice { get; set; }
    }
    public class CreateDIBFlangePriceVM
    {
        public string? FrameSize { get; set; }
        public int? B5FlangeRingTanNo { get; set; }
        public decimal? NonBrakePrice { get; set; }
    }
    public class EditDIBFlangePriceVM : BaseEntityVM
    {
        public string? FrameSize { get; set; }
        public int? B5FlangeRingTanNo { get; set; }
        public decimal? NonBrakePrice { get; set; }
    }
    public class DIBFlangePriceByIdVM : LogUpdateVM
    {
        public string? FrameSize { get; set; }
        public int? B5FlangeRingTanNo { get; set; }
        public decimal? NonBrakePrice { get; set; }
    }
    /// <summary>
    /// Filters on FrameSize and B5FlangeRingTanNo, but not on price.
    /// </summary>
    public class DIBFlangePriceByFilterVM
    {
        public string? FrameSize { get; set; }
        public int? B5FlangeRingTanNo { get; set; }
    }
}
