using System;

namespace Autodesk.Bim360.Support.Enum
{
    /// <summary>
    /// The text that stands for an enum value on the wire.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public sealed class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
