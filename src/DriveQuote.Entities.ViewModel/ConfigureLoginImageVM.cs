/*
 * Shapes login images as a listing row, a by-id view, and create and edit inputs. Neither input
 * has a FilePath: create carries only SequenceNo, and edit adds nothing to BaseEntityVM.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class ConfigureLoginImageVM : BaseEntityVM
    {
        public string? FilePath { get; set; }
        public int SequenceNo { get; set; }
        public int? CreatedBy { get; set; }
        public int? ModifiedBy { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
    public class ConfigureLoginImageByIdVM : LogUpdateVM
    {
        public string? FilePath { get; set; }
        public int SequenceNo { get; set; }
    }
    public class CreateConfigureLoginImageVM
    {
        public int SequenceNo { get; set; }
    }
    public class EditConfigureLoginImageVM : BaseEntityVM
    {
    }
}
