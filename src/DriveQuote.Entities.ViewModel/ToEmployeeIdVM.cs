namespace DriveQuote.Entities.ViewModel
{
    public class ToEmployeeIdVM
    {
        public int ToEmployeeId { get; set; }
    }
}
