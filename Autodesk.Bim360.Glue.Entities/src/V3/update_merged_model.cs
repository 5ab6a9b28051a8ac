using System;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Merged model change request: name, parent folder and definition, each nullable so a
        /// request can carry only the parts being changed.
        /// </summary>
        public class update_merged_model
        {
                
                /// <summary>
                /// Default not-null constructor.
                /// When creating this entity directly, always use this default constructor unless you know what you're doing.
                /// </summary>
                public update_merged_model(){}
				
				
		/// <summary>
		/// Gets or sets the model_name.
		/// </summary>
		public string model_name { get; set; }
		
		
		/// <summary>
		/// Gets or sets the parent_folder_id.
		/// </summary>
		public System.Nullable<System.Guid> parent_folder_id { get; set; }
		
		
		/// <summary>
		/// Gets or sets the merged_model_definition.
		/// </summary>
		public Autodesk.Bim360.Entities.Glue.V1.RestMergedModel merged_model_definition { get; set; }
		
		
        }
}
