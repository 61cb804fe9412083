/*
 * Lookup entity holding one conversion name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class FlowConversionType : BaseEntity
    {
        public string? Conversion { get; set; }
    }
}
