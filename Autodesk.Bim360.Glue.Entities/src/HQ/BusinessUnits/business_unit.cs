using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.BusinessUnits
{

    /// <summary>
    /// Business unit in an account. A null parent_id marks a unit with no parent; path and
    /// description are free strings.
    /// </summary>
    public class business_unit
    {
        
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public System.Guid id { get; set; }        
        
        /// <summary>
        /// Gets or sets the account_id.
        /// </summary>
        public System.Guid account_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string name { get; set; }        
        
        
        /// <summary>
        /// Gets or sets the parent_id.
        /// </summary>
        public Nullable<System.Guid> parent_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        public string path { get; set; }        
        
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string description { get; set; }        
        
    }
}
