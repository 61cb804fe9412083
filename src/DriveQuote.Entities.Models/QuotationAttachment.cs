/*
 * File attached to a quotation, with file name, path, system name, validity type value and an
 * optional sub-type key.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class QuotationAttachment : BaseEntity
    {
        public int QuotationHeaderId { get; set; }
        public QuotationHeader QuotationHeader { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public string? SystemName { get; set; }
        /// <summary>
        /// Nullable key, so an attachment may have no sub-type.
        /// </summary>
        public int? MasterSubAttachmentTypeId { get; set; }
    }
}
