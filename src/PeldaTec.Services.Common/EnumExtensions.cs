/*
 * Turns an enum value into display text by reading its Description attribute through reflection.
 */
using System.ComponentModel;

namespace PeldaTec.Services.Common
{
    public static class EnumExtensions
    {
        /// <summary>The enum value's Description attribute, else its name.</summary>
        public static string GetEnumDescriptionByValue(this Enum value)
        {
            // A flags combination or undefined value gives text such as "7" that matches no field,
            // so the name fallback returns that text.
            var field = value.GetType().GetField(value.ToString());
            var description = field == null ? null : (DescriptionAttribute?)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description?.Description ?? value.ToString();
        }
    }
}
