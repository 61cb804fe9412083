namespace Contract.Common
{
    public interface IConfigureEmailTemplateService
    {
    }
}
