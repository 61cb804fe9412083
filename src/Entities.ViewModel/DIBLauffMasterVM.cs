/*
 * Defines shapes of a Lauff master record: a view shape with part data and flange, a filter, a
 * small part entry, and a by-id shape that adds two optional nested records.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class DIBLauffMasterByIdVM : DIBLauffMasterVM
    {
        public ViewDIBLauffDataVm? DIBPartMaster_None { get; set; }
        public DIBLauffMasterVM? LauffMaster_None { get; set; }
    }
    public class ViewDIBLauffMasterVM : BaseEntityVM
    {
        public string? LauffNo { get; set; }
        public string? PartNo { get; set; }
        public string? Name { get; set; }
        /// <summary>
        /// The filter spells this field FrameSize, so the two names differ by one letter.
        /// </summary>
        public string? FramSize { get; set; }
        public string? Type { get; set; }
        public decimal? Flange { get; set; }
        public bool IsDelete { get; set; }
    }
    public class ViewDIBLauffMasterByFilterVM
    {
        public string? FrameSize { get; set; }
        public string? PartNo { get; set; }
        public string? Type { get; set; }
        public decimal? Flange { get; set; }
    }
    public class ViewDIBLauffDataVm
    {
        public int Id { get; set; }
        public string? PartNo { get; set; }
        public string? Name { get; set; }
    }
}
