/*
 * Stores, for each DriveFlowHeaderId, a module id and an optional converted id. Its rows fill
 * DriveFlowConversionHistories.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DriveFlowConversionHistory : BaseEntity
    {
        public int DriveFlowHeaderId { get; set; }
        public int MasterModuleId { get; set; }
        public int? ConvertedId { get; set; }
    }
}
