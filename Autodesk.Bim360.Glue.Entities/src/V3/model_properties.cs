using System;

namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Model properties where units and source file name are free strings and index may be
        /// null.
        /// </summary>
        public class model_properties
        {
		
		/// <summary>
		/// Gets or sets the units.
		/// </summary>
		public string units { get; set; }
		
		
		/// <summary>
		/// Gets or sets the source_file_name.
		/// </summary>
		public string source_file_name { get; set; }
		
		
		/// <summary>
		/// Gets or sets the index.
		/// </summary>
		public System.Nullable<int> index { get; set; }
		
		
        }
}
