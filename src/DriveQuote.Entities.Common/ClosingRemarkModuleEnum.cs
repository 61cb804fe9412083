namespace DriveQuote.Entities.Common
{
    /// <summary>The modules whose documents are closed with a remark.</summary>
    public enum ClosingRemarkModuleEnum
    {
        Quotation = 1,
        COPS = 2,
        DriveFlow = 3,
        Complaint = 4,
        Disassembly = 5
    }
}
