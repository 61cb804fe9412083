namespace DriveQuote.Entities.Common
{
    /// <summary>The column that ties a record to the user who may see it.</summary>
    public enum AccessibleUser
    {
        CreatedBy
    }
}
