using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Health
{
        /// <summary>
        /// Service health report. request_duration is a non-nullable double and reads as zero when
        /// not filled. Status and build are nested objects that may be null.
        /// </summary>
        public class health_info
        {
		
		/// <summary>
		/// Gets or sets the service.
		/// </summary>
		public string service { get; set; }
		
		
		/// <summary>
		/// Gets or sets the time.
		/// </summary>
		public System.Nullable<System.DateTime> time { get; set; }
		
		
		/// <summary>
		/// Gets or sets the status.
		/// </summary>
		public status_info status { get; set; }
		
		
		/// <summary>
		/// Gets or sets the revision.
		/// </summary>
		public string revision { get; set; }
		
		
		/// <summary>
		/// Gets or sets the request_duration.
		/// </summary>
		public double request_duration { get; set; }
		
		
		/// <summary>
		/// Gets or sets the build.
		/// </summary>
		public build_info build { get; set; }
		
		
        }
}
