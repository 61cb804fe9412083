/*
 * One quotation line: item, description, product and order type, price, quantity, discount and
 * approved percentages, list-price euro, line total, HSN, unit, GST, proto flag and technical
 * data.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class QuotationDetail : BaseEntity
    {
        public int QuotationHeaderId { get; set; }
        public int? ItemId { get; set; }
        public string? ItemDescription { get; set; }
        public string? ProductType { get; set; }
        public string? SeedingOrderTypeValue { get; set; }
        public decimal? Price { get; set; }
        public int? Quantity { get; set; }
        public decimal? DiscountPercentage { get; set; }
        public decimal? ApprovedPercentage { get; set; }
        public string? CustMaterialReference { get; set; }
        public decimal? LPEuro { get; set; }
        public decimal? TotalLineAmount { get; set; }
        public string? HSNCode { get; set; }
        public string? UOM { get; set; }
        public decimal? GST { get; set; }
        public bool IsProto { get; set; }
        /// <summary>
        /// Raw technical data text; QuotationXMLTechData holds attribute pairs keyed by detail.
        /// </summary>
        public string? XMLTechData { get; set; }
    }
}
