/*
 * Pairs a profile photo's name with its path; both may be null.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class UserProfilePhotoVM
    {
        public string? ProfilePhotoName { get; set; }
        public string? ProfilePhotoPath { get; set; }
    }
}
