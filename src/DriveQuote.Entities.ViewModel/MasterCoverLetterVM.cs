/*
 * Defines the shapes for a cover letter text and the date it applies from, in read, create, edit
 * and view forms, plus a shape that returns only the text.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterCoverLetterVM : LogUpdateVM
    {
        public string? CoverLetter { get; set; }
        /// <summary>
        /// Nullable here, unlike the plain DateTime used in the annexure and currency shapes, so it
        /// may be left unset.
        /// </summary>
        public DateTime? EffectiveFrom { get; set; }
    }
    public class CreateMasterCoverLetterVM
    {
        public string? CoverLetter { get; set; }
        public DateTime? EffectiveFrom { get; set; }
    }
    public class EditMasterCoverLetterVM : BaseEntityVM
    {
        public string? CoverLetter { get; set; }
        public DateTime? EffectiveFrom { get; set; }
    }
    public class ViewMasterCoverLetterVM : BaseEntityVM
    {
        public string? CoverLetter { get; set; }
        public string? EffectiveFrom { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
    public class ViewByEffectiveFromCoverLetterVM
    {
        public string? CoverLetter { get; set; }
    }
}
