namespace Autodesk.Bim360.Glue.Entities.V3
{
        /// <summary>
        /// Creating a merged model uses the same fields as updating one.
        /// </summary>
        public class create_merged_model : update_merged_model
        {
        }
}
