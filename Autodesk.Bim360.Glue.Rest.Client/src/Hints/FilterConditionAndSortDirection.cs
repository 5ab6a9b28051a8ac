using Autodesk.Bim360.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Hints
{
    /// <summary>
    /// Filter conditions apply to certain request parameters to limit the set of records you want returned.
    /// </summary>
    public enum FilterCondition
    {
        /// <summary>
        /// The value to filter on must be the same.
        /// </summary>
        Equals = 0,

        /// <summary>
        /// The value to filter on must not be the same.
        /// </summary>
        NotEquals = 1,

        /// <summary>
        /// The value to filter on must be contained in the resulting value.
        /// </summary>
        Contains = 2,
    }

    /// <summary>
    /// Sort direction for certain response data
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// Sort the response from A to Z, or 0 to 9, depending on the data type of the respective field.
        /// </summary>
        Ascending = 0,

        /// <summary>
        /// Sort the response from Z to A, or 9 to 0, depending on the data type of the respective field.
        /// </summary>
        Descending = 1,
    }
}
