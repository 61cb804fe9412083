/*
 * Shapes email templates as a listing row, a by-id view on LogUpdateVM that adds IsDelete, and an
 * edit input. ModulesId is a plain int in both views, so an unset one reads as zero, not null.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class ConfigureEmailTemplateVM : BaseEntityVM
    {
        public string? EmailTemplateName { get; set; }
        public int ModulesId { get; set; }
        public string? Module { get; set; }
        public string? Subject { get; set; }
        public string? Header { get; set; }
        public string? Body { get; set; }
    }
    public class ConfigureEmailTemplateByIdVM : LogUpdateVM
    {
        public bool IsDelete { get; set; }
        public string? EmailTemplateName { get; set; }
        public int ModulesId { get; set; }
        public string? Module { get; set; }
        public string? Subject { get; set; }
        public string? Header { get; set; }
        public string? Body { get; set; }
    }
    /// <summary>
    /// Beyond BaseEntityVM, the edit input carries only EmailTemplateName; module, subject, header
    /// and body are not part of it.
    /// </summary>
    public class EditConfigureEmailTemplateVM : BaseEntityVM
    {
        public string? EmailTemplateName { get; set; }
    }
}
