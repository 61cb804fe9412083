/*
 * Stores a backup type as a short name and type text.
 */
using Entities.Models;

namespace PeldaTec.Entities.Models
{
    public class MasterBackupType : BaseEntity
    {
        public string? ShortName { get; set; }
        public string? Type { get; set; }
    }
}
