namespace Entities.Models
{
    public class Role : BaseEntity
    {
    }
}
