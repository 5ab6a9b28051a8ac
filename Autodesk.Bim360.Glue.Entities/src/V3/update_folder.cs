using System;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Folder change request. Both fields may be left null; a null parent_folder_id is distinct
        /// from Guid.Empty and lets the receiver leave the parent unchanged.
        /// </summary>
        public class update_folder
        {
                
                /// <summary>
                /// Default not-null constructor.
                /// When creating this entity directly, always use this default constructor unless you know what you're doing.
                /// </summary>
                public update_folder(){}
				
				
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string name { get; set; }
		
		
		/// <summary>
		/// Gets or sets the parent_folder_id.
		/// </summary>
		public System.Nullable<System.Guid> parent_folder_id { get; set; }
		
		
        }
}
