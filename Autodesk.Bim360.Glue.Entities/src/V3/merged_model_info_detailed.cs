namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Detail reply for a merged model, extending the single-model detail with the merged
        /// model's aggregation status, its definition and where that definition came from. All
        /// three may be null.
        /// </summary>
        public class merged_model_info_detailed : single_model_info_detailed
        {
		
		/// <summary>
		/// Gets or sets the merged_model_aggregation_status.
		/// </summary>
		public string merged_model_aggregation_status { get; set; }
		
		
		/// <summary>
		/// Gets or sets the merged_model_definition.
		/// </summary>
		public Autodesk.Bim360.Entities.Glue.V1.RestMergedModel merged_model_definition { get; set; }
		
		
		/// <summary>
		/// Gets or sets the definition_source.
		/// </summary>
		public string definition_source { get; set; }
		
		
        }
}
