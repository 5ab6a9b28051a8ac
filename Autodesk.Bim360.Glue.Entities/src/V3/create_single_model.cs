namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Adds model_name to the fields used for an update.
        /// </summary>
        public class create_single_model : update_single_model
        {
		public string model_name { get; set; }
        }
}
