using System;
using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// One name/value pair. v3_get_field_properties returns a list of these.
        /// </summary>
        public class field_properties_response
        {
		public string name { get; set; }
		public string value { get; set; }
        }
}
