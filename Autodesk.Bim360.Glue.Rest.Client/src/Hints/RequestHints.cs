/*
 * Query hints for paging, sorting, filtering, projected fields and search. The lists start empty
 * so callers can add to them without null checks, and a null Offset or Limit means unset.
 */
using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Rest.Client.Hints
{
    public class RequestHints
    {
        public RequestHints()
        {
            Sorts = new List<Sort>();
            Filters = new List<Filter>();
            ProjectedFields = new List<string>();
        }

        public int? Offset { get; set; }

        public int? Limit { get; set; }

        public List<Sort> Sorts { get; set; }

        public List<Filter> Filters { get; set; }

        public List<string> ProjectedFields { get; set; }

        public string SearchTerm { get; set; }
    }
}
