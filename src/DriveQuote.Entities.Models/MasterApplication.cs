/*
 * Application name with a plain integer status key and no navigation property.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterApplication : BaseEntity
    {
        public string? Name { get; set; }
        public int MasterStatusId { get; set; }
    }
}
