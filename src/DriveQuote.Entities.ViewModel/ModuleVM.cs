/*
 * Holds a module Name on BaseEntityVM and, for by-id reads, on LogUpdateVM.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class ModuleVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ModuleByIdVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
}
