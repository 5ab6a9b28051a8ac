using System.Reflection;

namespace Autodesk.Bim360.Support.Enum
{
    public static class Enum<T> where T : struct
    {
        /// <summary>
        /// The value's <see cref="StringValueAttribute"/> text, or its name where it has none.
        /// </summary>
        public static string ToString(T value)
        {
            var name = value.ToString();
            var attribute = typeof(T).GetField(name)?.GetCustomAttribute<StringValueAttribute>(false);
            return attribute != null ? attribute.Value : name;
        }
    }
}
