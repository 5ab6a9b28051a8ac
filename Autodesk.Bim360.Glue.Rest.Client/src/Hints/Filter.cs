/*
 * Immutable filter hint that pairs a property name with a condition and a comparison value, all
 * set once through the constructor.
 */
namespace Autodesk.Bim360.Glue.Rest.Client.Hints
{
    public class Filter
    {
        public Filter(string property, FilterCondition condition, string value)
        {
            Property = property;
            Condition = condition;
            Value = value;
        }

        public string Property { get; private set; }

        public FilterCondition Condition { get; private set; }

        public string Value { get; private set; }
    }
}
