/*
 * Values kept per FrameSize and BrakeSize: nullable decimal components, an IndianCode string and a
 * GST decimal. The class only stores them and computes no total or tax.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DIBMO : BaseEntity
    {
        public string? FrameSize { get; set; }
        public string? BrakeSize { get; set; }
        public decimal? HRHF { get; set; }
        public decimal? TFPrice { get; set; }
        public decimal? VFan { get; set; }
        public decimal? RSPrice { get; set; }
        public decimal? FKM { get; set; }
        public decimal? IP { get; set; }
        public decimal? TwoW { get; set; }
        public decimal? C { get; set; }
        public string? IndianCode { get; set; }
        public decimal? GST { get; set; }
    }
}
