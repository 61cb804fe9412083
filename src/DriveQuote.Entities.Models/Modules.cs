/*
 * Module name that closing remarks point to by key.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class Modules : BaseEntity
    {
        public string? Name { get; set; }
    }
}
