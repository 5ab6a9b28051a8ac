using System;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Stored-object details for a model version. Size and modified date are value types, so
        /// they read as zero and DateTime.MinValue when unset; latest_version may be null.
        /// </summary>
        public class legacy_model_object_info
        {
		
		/// <summary>
		/// Gets or sets the model_id.
		/// </summary>
		public System.Guid model_id { get; set; }
		
		
		/// <summary>
		/// Gets or sets the model_version_id.
		/// </summary>
		public System.Guid model_version_id { get; set; }
		
		
		/// <summary>
		/// Gets or sets the object_size.
		/// </summary>
		public long object_size { get; set; }
		
		
		/// <summary>
		/// Gets or sets the modified_date.
		/// </summary>
		public System.DateTime modified_date { get; set; }
		
		
		/// <summary>
		/// Gets or sets the content_type.
		/// </summary>
		public string content_type { get; set; }
		
		
		/// <summary>
		/// Gets or sets the latest_version.
		/// </summary>
		public System.Nullable<int> latest_version { get; set; }
		
		
        }
}
