/*
 * Rate set effective from a given date: euro, dollar and local exchange figures, a multiplication
 * factor and a surcharge flag.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterCurrency : BaseEntity
    {
        public DateTime EffectiveFrom { get; set; }
        public decimal? RevisedEuroPer { get; set; }
        public decimal? Euro { get; set; }
        public decimal? EuroPP { get; set; }
        public decimal? Dollar { get; set; }
        /// <summary>
        /// A nullable bool, so an unset value stays distinct from false.
        /// </summary>
        public bool? IsSurcharge { get; set; }
        public decimal? MultiplicationFactor { get; set; }
        public decimal? LocalExchangeRate { get; set; }
    }
}
