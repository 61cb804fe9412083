namespace DriveQuote.ViewModel
{
    /// <summary>The logged-in user, as the API puts it into HttpContext.Items["LoginUser"].</summary>
    public class UserResponse
    {
        public int Id { get; set; }
    }
}
