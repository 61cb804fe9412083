/*
 * Spare part record: two part numbers, material group, description, HSN code, unit, and nullable
 * price, GST, list-price euro and experts figures.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterSparePartList : BaseEntity
    {
        public string? PartNumber { get; set; }
        public string? PartNumber1 { get; set; }
        public string? MaterialGroup { get; set; }
        public string? ItemDescription { get; set; }
        public string? HSNCode { get; set; }
        public string? Uom { get; set; }
        public decimal? Price { get; set; }
        public decimal? GST { get; set; }
        public decimal? LPEuro { get; set; }
        public string? ProductLine { get; set; }
        /// <summary>
        /// Currency code as text, kept on the same row as Price.
        /// </summary>
        public string? CurrencyCode { get; set; }
        public decimal? ExpertsValue { get; set; }
    }
}
