using System;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Detailed single-model reply adding an optional action id and version count.
        /// </summary>
        public class single_model_info_detailed : model_info
        {
		
		/// <summary>
		/// Gets or sets the action_id.
		/// </summary>
		public System.Nullable<System.Guid> action_id { get; set; }
		
		
		/// <summary>
		/// Gets or sets the model_version_count.
		/// </summary>
		public System.Nullable<int> model_version_count { get; set; }
		
		
        }
}
