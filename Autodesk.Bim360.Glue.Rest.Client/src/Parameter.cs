/*
 * Name-value pair passed as request parameters. Create matches the two-argument constructor, while
 * the parameterless one leaves both values null until set.
 */
namespace Autodesk.Bim360.Glue.Rest.Client
{
    public class Parameter
    {
        public Parameter()
        {
        }

        public Parameter(string name, string value)
        {
            Value = value;
            Name = name;
        }

        public string Name { get; set; }

        public string Value { get; set; }

        public static Parameter Create(string name, string value)
        {
            return new Parameter(name, value);
        }
    }
}
