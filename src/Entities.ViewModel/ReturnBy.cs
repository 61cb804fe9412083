namespace Entities.ViewModel
{
    public class ReturnBy<T>
    {
        public List<T> list { get; set; } = new();
        public int RecordCount { get; set; }
    }
}
