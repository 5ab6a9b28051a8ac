using System;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Basic model reply. The ids are non-nullable Guids, so an unset one reads as Guid.Empty
        /// rather than null. Version, creator, dates and parent folder are nullable and may be
        /// absent.
        /// </summary>
        public class model_info_basic
        {
		
		/// <summary>
		/// Gets or sets the project_id.
		/// </summary>
		public System.Guid project_id { get; set; }
		
		
		/// <summary>
		/// Gets or sets the model_id.
		/// </summary>
		public System.Guid model_id { get; set; }
		
		
		/// <summary>
		/// Gets or sets the model_version.
		/// </summary>
		public System.Nullable<int> model_version { get; set; }
		
		
		/// <summary>
		/// Gets or sets the model_version_id.
		/// </summary>
		public System.Guid model_version_id { get; set; }
		
		
		/// <summary>
		/// Gets or sets the model_name.
		/// </summary>
		public string model_name { get; set; }
		
		
		/// <summary>
		/// Gets or sets the created_by.
		/// </summary>
		public System.Nullable<System.Guid> created_by { get; set; }
		
		
		/// <summary>
		/// Gets or sets the created_date.
		/// </summary>
		public System.Nullable<System.DateTime> created_date { get; set; }
		
		
		/// <summary>
		/// Gets or sets the modified_by.
		/// </summary>
		public System.Nullable<System.Guid> modified_by { get; set; }
		
		
		/// <summary>
		/// Gets or sets the modified_date.
		/// </summary>
		public System.Nullable<System.DateTime> modified_date { get; set; }
		
		
		/// <summary>
		/// Gets or sets the parent_folder_id.
		/// </summary>
		public System.Nullable<System.Guid> parent_folder_id { get; set; }
		
		
        }
}
