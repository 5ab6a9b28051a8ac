using System;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Base request for changing a single model. Only the parent folder is carried, and it is
        /// nullable so it may be omitted.
        /// </summary>
        public class update_single_model
        {
                
                /// <summary>
                /// Default not-null constructor.
                /// When creating this entity directly, always use this default constructor unless you know what you're doing.
                /// </summary>
                public update_single_model(){}
				
				
		/// <summary>
		/// Gets or sets the parent_folder_id.
		/// </summary>
		public System.Nullable<System.Guid> parent_folder_id { get; set; }
		
		
        }
}
