/*
 * Defines the shapes for an annexure record that holds four text sections and the date from which
 * it applies, in read, create, edit and view forms, plus a shape that returns only the four
 * sections.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterAnnexureVM : LogUpdateVM
    {
        public string? Annexure1 { get; set; }
        public string? Annexure2 { get; set; }
        public string? Annexure3 { get; set; }
        public string? Annexure4 { get; set; }
        /// <summary>
        /// A plain DateTime, so a record built without it carries DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime EffectiveFrom { get; set; }
    }
    public class CreateMasterAnnexureVM
    {
        public string? Annexure1 { get; set; }
        public string? Annexure2 { get; set; }
        public string? Annexure3 { get; set; }
        public string? Annexure4 { get; set; }
        public DateTime EffectiveFrom { get; set; }
    }
    public class EditMasterAnnexureVM : BaseEntityVM
    {
        public string? Annexure1 { get; set; }
        public string? Annexure2 { get; set; }
        public string? Annexure3 { get; set; }
        public string? Annexure4 { get; set; }
        public DateTime EffectiveFrom { get; set; }
    }
    public class ViewMasterAnnexureVM : BaseEntityVM
    {
        public string? Annexure1 { get; set; }
        public string? Annexure2 { get; set; }
        public string? Annexure3 { get; set; }
        public string? Annexure4 { get; set; }
        /// <summary>
        /// Here EffectiveFrom is a string, unlike the DateTime used by the other shapes, so it
        /// holds text rather than a date value.
        /// </summary>
        public string? EffectiveFrom { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
    /// <summary>
    /// Carries no Id or date, only the four sections.
    /// </summary>
    public class ViewByEffectiveFromAnnexureVM
    {
        public string? Annexure1 { get; set; }
        public string? Annexure2 { get; set; }
        public string? Annexure3 { get; set; }
        public string? Annexure4 { get; set; }
    }
}
