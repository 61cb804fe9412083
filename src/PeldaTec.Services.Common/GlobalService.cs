namespace PeldaTec.Services.Common
{
    public static class GlobalService
    {
        /// <summary>The enum member named by the value, in any case.</summary>
        public static T GetValueOfEnum<T>(string value) where T : struct, Enum => Enum.Parse<T>(value.Trim(), true);
    }
}
