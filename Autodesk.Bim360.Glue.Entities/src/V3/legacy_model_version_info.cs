using System;
using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        public class legacy_model_version_info
        {
		public System.Guid model_id { get; set; }
		public System.Guid model_version_id { get; set; }
		/// <summary>
		/// Nullable, so the version number can be null while both ids are set.
		/// </summary>
		public System.Nullable<int> model_version { get; set; }
        }
}
