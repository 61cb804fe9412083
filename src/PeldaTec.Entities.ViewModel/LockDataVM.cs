/*
 * Carries a lock value as text for an optional employee id.
 */
using DriveQuote.Entities.ViewModel;

namespace PeldaTec.Entities.ViewModel
{
    public class LockDataVM : BaseEntityVM
    {
        public int? MasterEmployeeId { get; set; }
        public string? Value { get; set; }
    }
}
