namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Request to change a single model that also carries a model name to update, on top of the
        /// inherited parent folder change. A null name leaves nothing set here; how it is read is
        /// up to the receiver.
        /// </summary>
        public class legacy_update_single_model : update_single_model
        {
                
                /// <summary>
                /// Default not-null constructor.
                /// When creating this entity directly, always use this default constructor unless you know what you're doing.
                /// </summary>
                public legacy_update_single_model(){}
				
				
		/// <summary>
		/// Gets or sets the model_name_to_update.
		/// </summary>
		public string model_name_to_update { get; set; }
		
		
        }
}
