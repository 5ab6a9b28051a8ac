using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Health
{
        /// <summary>
        /// Build details with a revision string and an optional deploy date.
        /// </summary>
        public class build_info
        {
		
		/// <summary>
		/// Gets or sets the revision.
		/// </summary>
		public string revision { get; set; }
		
		
		/// <summary>
		/// Gets or sets the deploy_date.
		/// </summary>
		public System.Nullable<System.DateTime> deploy_date { get; set; }
		
		
        }
}
