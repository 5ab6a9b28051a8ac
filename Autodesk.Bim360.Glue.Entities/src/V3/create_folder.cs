namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Adds type to the update_folder fields. v3_folder_create posts this body.
        /// </summary>
        public class create_folder : update_folder
        {
		public string type { get; set; }
        }
}
