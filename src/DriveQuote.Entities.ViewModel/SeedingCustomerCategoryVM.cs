namespace DriveQuote.Entities.ViewModel
{
    public class SeedingCustomerCategoryVM
    {
        public string? Code { get; set; }
        public string? Name { get; set; }
    }
}
