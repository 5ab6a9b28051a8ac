using System;
using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Request body that holds only the model version ids to look up.
        /// </summary>
        public class batch_get_model_latest_version
        {
		public List<System.Guid> model_version_ids { get; set; }
        }
}
