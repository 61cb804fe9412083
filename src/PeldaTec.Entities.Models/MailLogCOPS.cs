/*
 * Stores one mail UID per row on top of BaseEntity.
 */
using Entities.Models;

namespace PeldaTec.Entities.Models
{
    public class MailLogCOPS : BaseEntity
    {
        public string? MailUID { get; set; }
    }
}
