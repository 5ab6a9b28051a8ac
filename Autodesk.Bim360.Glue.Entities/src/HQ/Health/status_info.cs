namespace Autodesk.Bim360.Glue.Entities.HQ.Health
{
        /// <summary>
        /// Health status given as plain strings, overall and per store.
        /// </summary>
        public class status_info
        {
		
		/// <summary>
		/// Gets or sets the overall.
		/// </summary>
		public string overall { get; set; }
		
		
		/// <summary>
		/// Gets or sets the active_record.
		/// </summary>
		public string active_record { get; set; }
		
		
        }
}
