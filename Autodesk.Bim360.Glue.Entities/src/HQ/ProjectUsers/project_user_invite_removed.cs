namespace Autodesk.Bim360.Glue.Entities.HQ.ProjectUsers
{
        /// <summary>
        /// Reply for a removed project invite, holding only a status string.
        /// </summary>
        public class project_user_invite_removed
        {
		
		/// <summary>
		/// Gets or sets the status.
		/// </summary>
		public string status { get; set; }
		       
        }
}
