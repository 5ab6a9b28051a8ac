using System;
using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Entities.HQ.BusinessUnits {

    /// <summary>
    /// Request to create a list of business units under one account.
    /// </summary>
    public class create_business_unit {

        /// <summary>
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }

        /// <summary>
        /// Gets or sets the business_units.
        /// </summary>
        public IList<business_unit> business_units { get; set; }
    }
}
