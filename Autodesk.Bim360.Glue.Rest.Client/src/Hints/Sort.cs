/*
 * Immutable sort hint naming one property and its direction, both fixed by the constructor.
 */
namespace Autodesk.Bim360.Glue.Rest.Client.Hints
{
    public class Sort
    {
        public Sort(string property, SortDirection direction)
        {
            Property = property;
            Direction = direction;
        }

        public string Property { get; private set; }

        public SortDirection Direction { get; private set; }
    }
}
