/*
 * Holds one spare part on BaseEntityVM with PartNumber, ItemDescription, HSNCode, Uom, Price, GST,
 * LPEuro, ProductLine and CurrencyCode, with every number nullable.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterSparePartVM : BaseEntityVM
    {
        public string? PartNumber { get; set; }
        public string? ItemDescription { get; set; }
        public string? HSNCode { get; set; }
        public string? Uom { get; set; }
        public decimal? Price { get; set; }
        public decimal? GST { get; set; }
        public decimal? LPEuro { get; set; }
        public string? ProductLine { get; set; }
        public string? CurrencyCode { get; set; }
        public decimal? ExpertsValue { get; set; }
        /// <summary>
        /// Unlike the list fields in the sales office shapes, both lists have no initializer and
        /// stay null until set.
        /// </summary>
        public List<int> SpareGroupsIDs { get; set; }
        public List<int> QuantityForPartItems { get; set; }
    }
}
