/*
 * A GB combination with price, percentage increase and final price as separate nullable decimals.
 * Nothing here derives one value from another.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DIBGBRRAndStage : BaseEntity
    {
        public string? GBCombination { get; set; }
        public decimal? Price { get; set; }
        public decimal? PercentageIncrease { get; set; }
        public decimal? FinalPrice { get; set; }
    }
}
