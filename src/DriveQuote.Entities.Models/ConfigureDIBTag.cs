/*
 * A key string paired with a value string, both nullable.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class ConfigureDIBTag : BaseEntity
    {
        public string? Key { get; set; }
        public string? Value { get; set; }
    }
}
