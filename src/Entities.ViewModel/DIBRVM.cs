/*
 * Holds DIBR rows and the inputs and outputs of a DIB selection. Four shapes repeat the same
 * seventeen fields: DIBRVM and EditDIBRVM inherit BaseEntityVM, DIBRByIdVM inherits LogUpdateVM,
 * and CreateDIBRVM inherits nothing, so a field must be added to each by hand. RPMVM and DIBRRPMVM
 * carry a subset of those fields plus Price and three disabled flags that none of the four shapes
 * declares. DIBViewDetailsVM gathers the chosen options as ids and text, and DIBTechnicalDetailsVM
 * holds a single name and detail pair.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class DIBRVM : BaseEntityVM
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
        /// <summary>
        /// LIAFlange is a nullable int while the other numeric fields are nullable decimals, so it
        /// can hold only whole numbers.
        /// </summary>
        public int? LIAFlange { get; set; }
        public decimal? I { get; set; }
        public decimal? PM { get; set; }
        public decimal? EFF { get; set; }
        public decimal? DIBSPRM { get; set; }
        public decimal? DIBSNA { get; set; }
        public decimal? DIBSMA { get; set; }
        public decimal? DIBSSEWFB { get; set; }
    }
    /// <summary>
    /// It lacks a base class, so a create request binds none of the inherited members that the edit
    /// and list shapes get.
    /// </summary>
    public class CreateDIBRVM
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
    public class EditDIBRVM : BaseEntityVM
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
    public class DIBRByIdVM : LogUpdateVM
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
    /// <summary>
    /// Each filter field is nullable, so a request may leave any of them out; PM is typed as a
    /// decimal, unlike the two text fields.
    /// </summary>
    public class ViewDIBRByFilterVM
    {
        public string? DIBES { get; set; }
        public string? Description { get; set; }
        public decimal? PM { get; set; }
    }
    /// <summary>
    /// This shape repeats every field of RPMVM rather than inheriting it, then adds the
    /// description, DIBES and stage text, so a change to RPMVM must be copied here.
    /// </summary>
    public class DIBRRPMVM
    {
        public int Id { get; set; }
        public int? RId { get; set; }
        public decimal? I { get; set; }
        public decimal? DIBSNA { get; set; }
        public decimal? Price { get; set; }
        /// <summary>
        /// The three flags are plain bools, so any that are left unset read as false.
        /// </summary>
        public bool BrakeDisabled { get; set; }
        public bool RSDisabled { get; set; }
        public bool VDisabled { get; set; }
        public string? Description { get; set; }
        public string? DescValue { get; set; }
        public string? DIBES { get; set; }
        public string? DIBESNo { get; set; }
        public string? Stage1 { get; set; }
        public string? Stage2 { get; set; }
    }
    /// <summary>
    /// Holds the per-row Id, RId, I, DIBSNA and Price with the three disabled flags; unlike
    /// DIBRRPMVM it has no text fields.
    /// </summary>
    public class RPMVM
    {
        public int Id { get; set; }
        public int? RId { get; set; }
        public decimal? I { get; set; }
        public decimal? DIBSNA { get; set; }
        public decimal? Price { get; set; }
        public bool BrakeDisabled { get; set; }
        public bool RSDisabled { get; set; }
        public bool VDisabled { get; set; }
    }
    /// <summary>
    /// ParamMainGroup1 and ParamMainGroup3 are non-nullable ints and read as 0 when not supplied;
    /// every other member is nullable and can be left null.
    /// </summary>
    public class DIBViewDetailsVM
    {
        public int ParamMainGroup1 { get; set; }
        public string? ParamMainGroup2 { get; set; }
        public int ParamMainGroup3 { get; set; }
        public int? GearBox { get; set; }
        public int? Rpm { get; set; }
        public int? BreakSize { get; set; }
        public int? BrakeVoltage { get; set; }
        public string? HRHF { get; set; }
        public string? Tf { get; set; }
        public string? VFan { get; set; }
        public string? Rs { get; set; }
        public string? TwoW { get; set; }
        public string? C { get; set; }
        public string? Ip { get; set; }
        public string? SpecialLubricant { get; set; }
        public string? MotorSideOilSeal { get; set; }
        public string? Output_shaft { get; set; }
        public string? Output_flange { get; set; }
        public string? Mtg_position { get; set; }
        public string? TbCableEntry { get; set; }
        public string? Special_instruction { get; set; }
        public string? Break_rectifier { get; set; }
        public string? BreakTorque { get; set; }
        public string? Motor_optional { get; set; }
        public string? Gearbox_additional { get; set; }
        public string? BrakeMotorWithoutBrake { get; set; }
        /// <summary>
        /// Total is text rather than a decimal, so it must be parsed before any arithmetic on it.
        /// </summary>
        public string? Total { get; set; }
    }
    /// <summary>
    /// Holds one PartName and PartDetails text pair and nothing else.
    /// </summary>
    public class DIBTechnicalDetailsVM
    {
        public string? PartName { get; set; }
        public string? PartDetails { get; set; }
    }
}
