using System;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Stored-object details with links to the next and previous versions. A null link means no
        /// neighbour is recorded on that side.
        /// </summary>
        public class object_info
        {
		
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		public System.Guid id { get; set; }
		
		
		/// <summary>
		/// Gets or sets the version_id.
		/// </summary>
		public System.Guid version_id { get; set; }
		
		
		/// <summary>
		/// Gets or sets the next_version_id.
		/// </summary>
		public System.Nullable<System.Guid> next_version_id { get; set; }
		
		
		/// <summary>
		/// Gets or sets the prev_version_id.
		/// </summary>
		public System.Nullable<System.Guid> prev_version_id { get; set; }
		
		
		/// <summary>
		/// Gets or sets the object_size.
		/// </summary>
		public long object_size { get; set; }
		
		
		/// <summary>
		/// Gets or sets the modified_by.
		/// </summary>
		public System.Guid modified_by { get; set; }
		
		
		/// <summary>
		/// Gets or sets the modified_date.
		/// </summary>
		public System.DateTime modified_date { get; set; }
		
		
		/// <summary>
		/// Gets or sets the content_type.
		/// </summary>
		public string content_type { get; set; }
		
		
        }
}
