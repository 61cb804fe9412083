/*
 * Detail row under an amendment type, with its own type text, comment and short name.
 */
using Entities.Models;
using PeldaTec.Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterAmendmentTypeDetail : BaseEntity
    {
        /// <summary>
        /// Required key; the navigation below is nullable and may not be loaded.
        /// </summary>
        public int MasterAmendmentTypeId { get; set; }
        public MasterAmendmentType? MasterAmendmentType { get; set; }
        public string? Type { get; set; }
        public string? Comment { get; set; }
        public string? ShortName { get; set; }
    }
}
