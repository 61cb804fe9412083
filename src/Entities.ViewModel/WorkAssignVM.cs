/*
 * Pairs one employee id and an optional branch id with a list of selections that starts empty.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class WorkAssignVM
    {
        public int MasterEmployeeId { get; set; }
        public int? MasterBranchId { get; set; }
        public List<SelectionDataVM> FlowId { get; set; } = new();
    }
}
