using System;

namespace Autodesk.Bim360.Glue.Entities
{
	/// <summary>
	/// Common fields of a node in a view or folder tree; setupDoc fills them with sample text and
	/// hands on to the subclass.
	/// </summary>
	[Serializable]
	public class model_view_node_base
	{
		public string type { get; set; }
		public string name { get; set; }
		public string object_id { get; set; }
		public string model_version_id { get; set; }
		public string created_date { get; set; }
		public string parent_folder_id { get; set; }

		/// <summary>
		/// aOmitSubFolders is only passed on to OnSetupDoc and is never read in this class.
		/// </summary>
		public void setupDoc(bool aOmitSubFolders = false)
		{
			this.type = "Type of node: VIEW, FOLDER";
			this.name = "The name of the object";
			this.object_id = "The BIM 360 Glue ID for the object";
			this.model_version_id = "The version identifier for the object";
			this.created_date = "The date the object was created";
			this.parent_folder_id = "The parent folder ID";
			// Runs last, so subclasses see the base fields already filled and may overwrite them.
			this.OnSetupDoc(aOmitSubFolders);
		}

		/// <summary>
		/// The default does nothing. glue_folder_node does not override it, so it keeps only the
		/// base text.
		/// </summary>
		protected virtual void OnSetupDoc(bool aOmitSubFolders = false)
		{
		}
	}

	[Serializable]
	public class glue_folder_node : model_view_node_base
	{
	}

	[Serializable]
	public class model_view_basic_info
	{
		public string view_id { get; set; }
		public string view_name { get; set; }
		public string model_id { get; set; }

		/// <summary>
		/// Overwrites all three fields, so calling it again gives the same values.
		/// </summary>
		public void setupDoc()
		{
			this.view_id = "The ID of the view";
			this.view_name = "The name of the view";
			this.model_id = "The master identifier for the model";
		}
	}

	[Serializable]
	public class model_view_info_pelvotor : model_view_basic_info
	{
	}

	[Serializable]
	public class model_markup_pelvotor : model_view_basic_info
	{
	}

	[Serializable]
	public class model_clip_plane_set : object_indices
	{
	}

	[Serializable]
	public class model_selection_set : object_indices
	{
	}

	[Serializable]
	public class model_hidden_set : object_indices
	{
	}

	[Serializable]
	public class model_transparent_set : object_indices
	{
	}

	[Serializable]
	public class model_color_object_set : object_indices
	{
	}

	[Serializable]
	public class model_dod_set_object_request_item : object_identifier
	{
		/// <summary>
		/// Sets only these two inherited fields. Any other fields of object_identifier keep their
		/// values.
		/// </summary>
		public void setupDoc()
		{
			this.model_version_id = "Identifier of a specific version of a model";
			// A one-element sample array.
			this.path_ids = new string[] { "Pelvotor path id" };
		}
	}

	[Serializable]
	public class view_update_result : project_update_result
	{
		/// <summary>
		/// The empty constructor leaves the base fields at their defaults.
		/// </summary>
		public view_update_result()
		{
		}

		/// <summary>
		/// Passes all three values unchanged to project_update_result.
		/// </summary>
		public view_update_result(string aField, string aResult, string eMsg) : base(aField, aResult, eMsg)
		{
		}
	}

	[Serializable]
	public class action_info
	{
		public string action_id { get; set; }
		public string action_type { get; set; }
		public string action_date { get; set; }

		public void setupDoc()
		{
			this.action_id = "The action identifier";
			this.action_type = "The type of the action";
			this.action_date = "The date of the action in GMT/UTC";
		}
	}

	[Serializable]
	public class model_point
	{
		public string point_id { get; set; }
		public string description { get; set; }

		public void setupDoc()
		{
			this.point_id = "The ID of the point";
			this.description = "The point description";
		}
	}

	[Serializable]
	public class model_point_chunk_part
	{
		public int part_number { get; set; }
		public long part_size { get; set; }

		public void setupDoc()
		{
			// Sample numbers are used here because these fields are numeric and cannot hold
			// description text.
			this.part_number = 1;
			this.part_size = 1L;
		}
	}

	[Serializable]
	public class model_point_result
	{
		public string point_id { get; set; }
		public string error_msg { get; set; }

		public void setupDoc()
		{
			this.point_id = "The ID of the point";
			this.error_msg = "Any error message if appropriate";
		}
	}

	[Serializable]
	public class model_base_info
	{
		public string model_id { get; set; }
		public string model_name { get; set; }
		/// <summary>
		/// setupDoc never sets this field, so a new object keeps 0.
		/// </summary>
		public int published { get; set; }

		/// <summary>
		/// Static, unlike the other setupDoc methods. The target is passed in, and a null info
		/// throws NullReferenceException.
		/// </summary>
		public static void setupDoc(model_base_info info)
		{
			info.model_id = "The master identifier for the model";
			info.model_name = "The name for the model";
		}
	}

	[Serializable]
	public class device_base_info
	{
		public string device_id { get; set; }
		public string device_type { get; set; }

		public void setupDoc()
		{
			this.device_id = "The device token record identifier";
			this.device_type = "The type of the device";
		}
	}
}
