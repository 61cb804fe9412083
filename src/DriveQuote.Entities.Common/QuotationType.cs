namespace DriveQuote.Entities.Common
{
    public enum QuotationType
    {
        PP,
        SD,
        Normal
    }
}
