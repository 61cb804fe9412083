/*
 * Generic wrapper holding an IQueryable of T as its Accessible property.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class AccessibleVM<T>
    {
        public IQueryable<T> Accessible { get; set; }
    }
}
