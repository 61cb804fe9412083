/*
 * Moves link records, each made of a name, a reference link, category and type values, and an
 * optional file. The list shape MasterLinkVM and the by-id shape carry FileName and FilePath, but
 * the create and edit shapes do not. IMasterLinkService.Create and Modify take the file separately
 * as a MasterLinkFileVM.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    /// <summary>
    /// It is the only shape here that holds created and modified dates, and it keeps them as text.
    /// </summary>
    public class MasterLinkVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? ReferenceLink { get; set; }
        public string? SeedingLinkCategoryValue { get; set; }
        public string? SeedingLinkTypeValue { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
    public class MasterLinkByIdVM : LogUpdateVM
    {
        public string? Name { get; set; }
        public string? ReferenceLink { get; set; }
        public string? SeedingLinkCategoryValue { get; set; }
        public string? SeedingLinkTypeValue { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
    }
    public class CreateMasterLinkVM
    {
        public string? Name { get; set; }
        public string? ReferenceLink { get; set; }
        public string? SeedingLinkCategoryValue { get; set; }
        public string? SeedingLinkTypeValue { get; set; }
    }
    public class EditMasterLinkVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? ReferenceLink { get; set; }
        public string? SeedingLinkCategoryValue { get; set; }
        public string? SeedingLinkTypeValue { get; set; }
    }
    /// <summary>
    /// Holds only the file name and path, and is passed beside a create or edit shape.
    /// </summary>
    public class MasterLinkFileVM
    {
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
    }
}
