using System;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Folder reply marked Serializable so it can go through binary or other runtime
        /// serialization. Unlike the update request, parent_folder_id here is never null, so a root
        /// folder shows Guid.Empty.
        /// </summary>
        [Serializable]
        public class folder_info
        {		
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string name { get; set; }
		
		
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		public System.Guid id { get; set; }
		
		
		/// <summary>
		/// Gets or sets the created_date.
		/// </summary>
		public System.DateTime created_date { get; set; }
		
		
		/// <summary>
		/// Gets or sets the modified_date.
		/// </summary>
		public System.DateTime modified_date { get; set; }
		
		
		/// <summary>
		/// Gets or sets the created_by.
		/// </summary>
		public System.Nullable<System.Guid> created_by { get; set; }
		
		
		/// <summary>
		/// Gets or sets the modified_by.
		/// </summary>
		public System.Nullable<System.Guid> modified_by { get; set; }
		
		
		/// <summary>
		/// Gets or sets the parent_folder_id.
		/// </summary>
		public System.Guid parent_folder_id { get; set; }
        }
}
