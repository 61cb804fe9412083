/*
 * Carries DIBOR data between layers in four matching shapes that share the same seven fields, plus
 * small filter and selection shapes. DIBORVM and EditDIBORVM inherit BaseEntityVM, DIBORByIdVM
 * inherits LogUpdateVM, and CreateDIBORVM inherits nothing. A new field therefore has to be added
 * to all four by hand to keep them in step.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class DIBORVM : BaseEntityVM
    {
        public string? GBRR { get; set; }
        public string? TypeR { get; set; }
        public string? Paint { get; set; }
        public string? SpecialityGB { get; set; }
        public string? DIBES { get; set; }
        public string? DIBESNo { get; set; }
        public decimal? MotorFlange { get; set; }
    }
    /// <summary>
    /// It has no base class, so a create request binds none of the members the other three shapes
    /// inherit.
    /// </summary>
    public class CreateDIBORVM
    {
        public string? GBRR { get; set; }
        public string? TypeR { get; set; }
        public string? Paint { get; set; }
        public string? SpecialityGB { get; set; }
        public string? DIBES { get; set; }
        public string? DIBESNo { get; set; }
        public decimal? MotorFlange { get; set; }
    }
    public class EditDIBORVM : BaseEntityVM
    {
        public string? GBRR { get; set; }
        public string? TypeR { get; set; }
        public string? Paint { get; set; }
        public string? SpecialityGB { get; set; }
        public string? DIBES { get; set; }
        public string? DIBESNo { get; set; }
        public decimal? MotorFlange { get; set; }
    }
    public class DIBORByIdVM : LogUpdateVM
    {
        public string? GBRR { get; set; }
        public string? TypeR { get; set; }
        public string? Paint { get; set; }
        public string? SpecialityGB { get; set; }
        public string? DIBES { get; set; }
        public string? DIBESNo { get; set; }
        public decimal? MotorFlange { get; set; }
    }
    public class ViewDIBORByFilterVM
    {
        public string? GBRR { get; set; }
    }
    /// <summary>
    /// Pairs an int Id with GBRR text and holds nothing else.
    /// </summary>
    public class MainGroup1VM
    {
        public int Id { get; set; }
        public string? GBRR { get; set; }
    }
    public class MainGroup2VM
    {
        public string? MainGroup2Value { get; set; }
    }
    public class GearBoxVM
    {
        public int Id { get; set; }
        public string? SpecialityGB { get; set; }
    }
}
