using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterApplication : BaseEntity
    {
        public int MasterStatusId { get; set; }
    }
}
