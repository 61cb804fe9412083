/*
 * Wraps a list with a record count and three button flags that default to false.
 */
namespace Entities.ViewModel
{
    public class ReturnBy<T>
    {
        public List<T> list { get; set; } = new();
        public int RecordCount { get; set; }
        public bool insertbtn { get; set; }
        public bool editbtn { get; set; }
        public bool deletebtn { get; set; }
    }
}
