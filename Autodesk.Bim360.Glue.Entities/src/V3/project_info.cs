using System;
using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// v3_projects returns a list of these.
        /// </summary>
        public class project_info
        {
		public System.Guid id { get; set; }
		public string name { get; set; }
		public System.DateTime created_date { get; set; }
        }
}
