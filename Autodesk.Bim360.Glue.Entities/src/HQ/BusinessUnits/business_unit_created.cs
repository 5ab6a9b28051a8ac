namespace Autodesk.Bim360.Glue.Entities.HQ.BusinessUnits
{
    /// <summary>
    /// Reply after business units are created, holding only a result string.
    /// </summary>
    public class business_unit_created
    {

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        public string result { get; set; }                
    }
}
