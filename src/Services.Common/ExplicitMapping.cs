namespace Services.Common
{
    public static class ExplicitMapping
    {
        /// <summary>A selection sent as text: its key, and the value it stands for (the text without surrounding blanks).</summary>
        public static KeyValuePair<string, string> GetCurrentInformation(this string text)
        {
            return new KeyValuePair<string, string>(text, text.Trim());
        }
    }
}
