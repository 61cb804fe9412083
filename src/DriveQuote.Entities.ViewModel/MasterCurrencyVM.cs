/*
 * Defines the shapes for a set of currency figures tied to the date they apply from, in read,
 * create, edit and view forms, plus a reduced shape with four figures. The read, create and edit
 * shapes declare the same eight members, with EffectiveFrom as a DateTime, while the view shape
 * holds it as a string. Every figure is a nullable decimal, so a missing one reads as null rather
 * than zero.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterCurrencyVM : LogUpdateVM
    {
        /// <summary>
        /// A plain DateTime, so an unset value reads as DateTime.MinValue.
        /// </summary>
        public DateTime EffectiveFrom { get; set; }
        public decimal? Dollar { get; set; }
        public decimal? Euro { get; set; }
        public decimal? EuroPP { get; set; }
        public decimal? RevisedEuroPer { get; set; }
        public bool? IsSurcharge { get; set; }
        public decimal? MultiplicationFactor { get; set; }
        public decimal? LocalExchangeRate { get; set; }
    }
    public class CreateMasterCurrencyVM
    {
        public DateTime EffectiveFrom { get; set; }
        public decimal? Dollar { get; set; }
        public decimal? Euro { get; set; }
        public decimal? EuroPP { get; set; }
        public decimal? RevisedEuroPer { get; set; }
        public bool? IsSurcharge { get; set; }
        public decimal? MultiplicationFactor { get; set; }
        public decimal? LocalExchangeRate { get; set; }
    }
    public class EditMasterCurrencyVM : BaseEntityVM
    {
        public DateTime EffectiveFrom { get; set; }
        public decimal? Dollar { get; set; }
        public decimal? Euro { get; set; }
        public decimal? EuroPP { get; set; }
        public decimal? RevisedEuroPer { get; set; }
        public bool? IsSurcharge { get; set; }
        public decimal? MultiplicationFactor { get; set; }
        public decimal? LocalExchangeRate { get; set; }
    }
    public class ViewMasterCurrencyVM : BaseEntityVM
    {
        public string? EffectiveFrom { get; set; }
        public decimal? Dollar { get; set; }
        public decimal? Euro { get; set; }
        public decimal? EuroPP { get; set; }
        public decimal? RevisedEuroPer { get; set; }
        public bool? IsSurcharge { get; set; }
        public decimal? MultiplicationFactor { get; set; }
        public decimal? LocalExchangeRate { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
    public class ViewByEffectiveFromCurrencyVM
    {
        /// <summary>
        /// SurchargePer appears only in this shape; the other shapes hold IsSurcharge and
        /// RevisedEuroPer instead, and this shape has no EffectiveFrom.
        /// </summary>
        public decimal? SurchargePer { get; set; }
        public decimal? Euro { get; set; }
        public decimal? EuroPP { get; set; }
        public decimal? Dollar { get; set; }
    }
}
