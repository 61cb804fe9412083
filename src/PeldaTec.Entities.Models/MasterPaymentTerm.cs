/*
 * Stores a payment term's code, term text and type value as nullable strings.
 */
using Entities.Models;

namespace PeldaTec.Entities.Models
{
    public class MasterPaymentTerm : BaseEntity
    {
        public string? Code { get; set; }
        public string? Term { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
    }
}
