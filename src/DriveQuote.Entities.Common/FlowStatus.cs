using System.ComponentModel;

namespace DriveQuote.Entities.Common
{
    /// <summary>The flow statuses the code names; the values are MasterStatus ids.</summary>
    public enum FlowStatus
    {
        [Description("Pending")]
        Pending = 1,
        [Description("Closed")]
        Close = 2
    }
}
