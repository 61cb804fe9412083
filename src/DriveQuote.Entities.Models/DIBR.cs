/*
 * One row with an optional RId, description strings, DIBES and DIBESNo, two stage strings, brake
 * accessory text, an optional int LIAFlange and several nullable decimals.
 * DIBViewDetailsPartListVM keeps LIAFlange as a string, so matching the two needs a conversion.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DIBR : BaseEntity
    {
        public int? RId { get; set; }
        public string? Description { get; set; }
        public string? DescValue { get; set; }
        public string? DIBES { get; set; }
        public string? DIBESNo { get; set; }
        public string? Stage1 { get; set; }
        public string? Stage2 { get; set; }
        public string? F20 { get; set; }
        public string? BreakAccessory { get; set; }
        public int? LIAFlange { get; set; }
        public decimal? I { get; set; }
        public decimal? PM { get; set; }
        public decimal? EFF { get; set; }
        public decimal? DIBSPRM { get; set; }
        public decimal? DIBSNA { get; set; }
        public decimal? DIBSMA { get; set; }
        public decimal? DIBSSEWFB { get; set; }
    }
}
