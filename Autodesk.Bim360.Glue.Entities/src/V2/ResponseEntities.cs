using System;
using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Entities
{
	/// <summary>
	/// V2 replies that the REST client reads.
	/// </summary>
	[Serializable]
	public class security_login_response_v1
	{
		public string auth_token { get; set; }
		public string account_id { get; set; }
		public string account_hostname { get; set; }
	}

	/// <summary>
	/// Has the same three fields as the login reply, and only the type name differs.
	/// </summary>
	[Serializable]
	public class security_authenticate_response_v1 : security_login_response_v1
	{
	}

	[Serializable]
	public class security_logout_response_v1
	{
		public string update_time { get; set; }
	}

	[Serializable]
	public class security_generate_offline_token_response_v1
	{
		public string offline_token { get; set; }
	}

	[Serializable]
	public class system_health_response_v1 : HQ.Health.health_info
	{
	}

	[Serializable]
	public class user_info_response_v1
	{
		public string user_id { get; set; }
		public string login_name { get; set; }
		public string first_name { get; set; }
		public string last_name { get; set; }
		public string email { get; set; }

		public void setupDoc()
		{
			this.user_id = "The BIM 360 Glue user identifier for this user";
			this.login_name = "The login name of the user";
			this.first_name = "The first name of the user";
			this.last_name = "The last name of the user";
			this.email = "The email address of the user";
		}
	}

	[Serializable]
	public class user_roster_info_v1 : user_info_response_v1
	{
		public string user_type { get; set; }

		/// <summary>
		/// Fills the inherited user fields before user_type, so one call fills the whole roster
		/// entry.
		/// </summary>
		public void setupDoc(string userTypesList)
		{
			this.setupDoc();
			this.user_type = userTypesList;
		}
	}

	[Serializable]
	public class user_company_list
	{
		public List<string> company_list { get; set; }
	}

	[Serializable]
	public class model_info_response_v2
	{
		public string model_id { get; set; }
		/// <summary>
		/// model_version is a number and model_version_id is a string; both name the version.
		/// </summary>
		public int model_version { get; set; }
		public string model_version_id { get; set; }
		public string model_name { get; set; }
		public string project_id { get; set; }
	}

	[Serializable]
	public class model_list_response_v1
	{
		public model_info_response_v2[] model_list;
		public int page { get; set; }
		public int page_size { get; set; }
		public int total_result_size { get; set; }
		public int more_pages { get; set; }
	}

	[Serializable]
	public class model_parse_response_v1
	{
		public string model_id { get; set; }
		public string model_version_id { get; set; }
	}
}
