using System;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Model reply that adds flags for merged state and attached views, markups, clashes and
        /// points. The flags are plain bool, so an unset flag reads as false.
        /// </summary>
        public class model_info : model_info_basic
        {
                
                /// <summary>
                /// Default not-null constructor.
                /// When creating this entity directly, always use this default constructor unless you know what you're doing.
                /// </summary>
                public model_info(){}
				
				
		/// <summary>
		/// Gets or sets the is_merged_model.
		/// </summary>
		public bool is_merged_model { get; set; }
		
		
		/// <summary>
		/// Gets or sets the has_views.
		/// </summary>
		public bool has_views { get; set; }
		
		
		/// <summary>
		/// Gets or sets the has_markups.
		/// </summary>
		public bool has_markups { get; set; }
		
		
		/// <summary>
		/// Gets or sets the has_clashes.
		/// </summary>
		public bool has_clashes { get; set; }
		
		
		/// <summary>
		/// Gets or sets the has_points.
		/// </summary>
		public bool has_points { get; set; }
		
		
		/// <summary>
		/// Gets or sets the file_parsed_status.
		/// </summary>
		public System.Nullable<int> file_parsed_status { get; set; }
		
		
        }
}
