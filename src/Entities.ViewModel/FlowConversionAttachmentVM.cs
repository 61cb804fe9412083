/*
 * Describes one attached file: module and header ids, file name and path, creator id, validity
 * type, system name, and two nullable dates.
 */
namespace Entities.ViewModel
{
    public class FlowConversionAttachmentVM
    {
        public int moduleId { get; set; }
        public int HeaderId { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public DateTime? CreatedDate { get; set; }
        public int? CreatedBy { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public string? SystemName { get; set; }
        public DateTime? Date { get; set; }
    }
}
