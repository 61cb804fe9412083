/*
 * Gives a GBCombination pricing row four shapes with the same nullable price fields, plus a filter
 * on GBCombination and a bulk percentage input.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class DIBGBRRAndStageVM : BaseEntityVM
    {
        public string? GBCombination { get; set; }
        public decimal? Price { get; set; }
        public decimal? PercentageIncrease { get; set; }
        /// <summary>
        /// FinalPrice is a stored field beside Price and PercentageIncrease; nothing here computes
        /// it from them.
        /// </summary>
        public decimal? FinalPrice { get; set; }
    }
    public class CreateDIBGBRRAndStageVM
    {
        public string? GBCombination { get; set; }
        public decimal? Price { get; set; }
        public decimal? PercentageIncrease { get; set; }
        public decimal? FinalPrice { get; set; }
    }
    public class EditDIBGBRRAndStageVM : BaseEntityVM
    {
        public string? GBCombination { get; set; }
        public decimal? Price { get; set; }
        public decimal? PercentageIncrease { get; set; }
        public decimal? FinalPrice { get; set; }
    }
    public class DIBGBRRAndStageByIdVM : LogUpdateVM
    {
        public string? GBCombination { get; set; }
        public decimal? Price { get; set; }
        public decimal? PercentageIncrease { get; set; }
        public decimal? FinalPrice { get; set; }
    }
    public class DIBGBRRAndStageByFilterVM
    {
        public string? GBCombination { get; set; }
    }
    /// <summary>
    /// Carries a single nullable percentage and no row ids.
    /// </summary>
    public class BulkDIBGBRRAndStagePercentageVM
    {
        public decimal? PercentageIncrease { get; set; }
    }
}
