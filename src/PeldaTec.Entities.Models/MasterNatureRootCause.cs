/*
 * Stores a nature root cause as a single nullable name.
 */
using Entities.Models;

namespace PeldaTec.Entities.Models
{
    public class MasterNatureRootCause : BaseEntity
    {
        public string? Name { get; set; }
    }
}
