/*
 * Moves announcements in four shapes holding a Name and an effective period. The input shapes keep
 * the dates as DateTime, while the list shape holds them as text, along with the created and
 * modified dates.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class MasterAnnouncementVM : LogUpdateVM
    {
        public string? Name { get; set; }
        /// <summary>
        /// EffectiveFrom is required in type and reads as DateTime.MinValue when not set; only
        /// EffectiveTo can be null.
        /// </summary>
        public DateTime EffectiveFrom { get; set; }
        public DateTime? EffectiveTo { get; set; }
    }
    public class CreateMasterAnnouncementVM
    {
        public string? Name { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public DateTime? EffectiveTo { get; set; }
    }
    public class EditMasterAnnouncementVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public DateTime? EffectiveTo { get; set; }
    }
    public class ViewMasterAnnouncementVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? EffectiveFrom { get; set; }
        public string? EffectiveTo { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
