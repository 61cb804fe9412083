namespace PeldaTec.Services.Common
{
    /// <summary>A validation failure: the message key and the values it names.</summary>
    public class AppValidationException : Exception
    {
        public AppValidationException(string message, params object?[] values) : base(message)
        {
            Values = values;
        }

        public object?[] Values { get; }
    }
}
