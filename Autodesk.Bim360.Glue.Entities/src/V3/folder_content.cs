using System;
using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// One entry in the list returned by v3_folder_contents.
        /// </summary>
        public class folder_content
        {
		public System.Guid id { get; set; }
		public string name { get; set; }
		public string type { get; set; }
        }
}
