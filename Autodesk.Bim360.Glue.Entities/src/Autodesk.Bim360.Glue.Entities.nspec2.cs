/*
 * Defines serializable data shapes for service responses and a few requests, such as views, point
 * filters, projects, notices and push devices. Most classes have a setupDoc method that fills
 * every field it sets with descriptive text or small sample numbers, so the object can serve as a
 * documentation example of the response. Nested members are filled by calling setupDoc on each
 * child, which builds a whole sample object graph from one top-level call. Flags such as
 * aOmitSubFolders and emptyProject cut this nesting short. A caller constructs an object first and
 * then calls setupDoc, because the constructors alone leave most members null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Bim360.Glue.Entities
{
	/// <summary>
	/// View tree node that can nest further nodes through folder_contents. Its sample data is
	/// filled by overriding OnSetupDoc; other classes here fill nodes by calling setupDoc(false) on
	/// them.
	/// </summary>
	[Serializable]
	public class model_view_node_pelvotor : model_view_node_base
	{
		/// <summary>
		/// A string rather than a number, so the sample can carry the text that explains the 0, 1
		/// and 2 codes; the constructor sets that text.
		/// </summary>
		public string view_display_mode { get; set; }
		/// <summary>
		/// A public field rather than an auto-property. The constructor sets it to null and
		/// OnSetupDoc replaces it with a filled instance.
		/// </summary>
		public Autodesk.Bim360.Glue.Entities.model_view_info_pelvotor view_info;
		public Autodesk.Bim360.Glue.Entities.model_markup_pelvotor[] markups { get; set; }
		/// <summary>
		/// Child nodes of the same type, which lets a folder node hold views or further folders to
		/// any depth.
		/// </summary>
		public model_view_node_pelvotor[] folder_contents { get; set; }
		public model_clip_plane_set clip_plane_set { get; set; }
		public model_selection_set selection_set { get; set; }
		public model_hidden_set hidden_set { get; set; }
		public model_transparent_set transparent_set { get; set; }
		public model_color_object_set color_object_set { get; set; }
		public bool are_path_ids_updated { get; set; }
		/// <summary>
		/// Fills the node's sample members. When aOmitSubFolders is false, it adds exactly one
		/// child node whose text fields are set directly, not through its own setup, so the sample
		/// stops one level down: the child keeps null markups, null sets and null folder_contents.
		/// The markups, view info and the five object sets are filled whatever the flag.
		/// </summary>
		protected override void OnSetupDoc(bool aOmitSubFolders = false)
		{
			if (!aOmitSubFolders)
			{
				// Single-element array; the fields set on the child below (type, name, object_id
				// and so on) are members of the node type that this class does not declare.
				this.folder_contents = new model_view_node_pelvotor[1];
				this.folder_contents[0] = new model_view_node_pelvotor();
				this.folder_contents[0].type = "Type of node: VIEW, FOLDER";
				this.folder_contents[0].name = "The name of the object";
				this.folder_contents[0].object_id = "The BIM 360 Glue ID for the object";
				this.folder_contents[0].model_version_id = "The version identifier for the object";
				this.folder_contents[0].created_date = "The date the object was created";
				this.folder_contents[0].parent_folder_id = "The parent folder ID";
			}
			// One sample markup, filled by its own setupDoc.
			this.markups = new model_markup_pelvotor[1];
			this.markups[0] = new model_markup_pelvotor();
			this.markups[0].setupDoc();
			// Replaces the null that the constructor put here.
			this.view_info = new model_view_info_pelvotor();
			this.view_info.setupDoc();
			// Each of the five object sets is created and then filled by its own setupDoc, in the
			// same two-step pattern.
			this.clip_plane_set = new model_clip_plane_set();
			this.clip_plane_set.setupDoc();
			this.selection_set = new model_selection_set();
			this.selection_set.setupDoc();
			this.hidden_set = new model_hidden_set();
			this.hidden_set.setupDoc();
			this.transparent_set = new model_transparent_set();
			this.transparent_set.setupDoc();
			this.color_object_set = new model_color_object_set();
			this.color_object_set.setupDoc();
		}
		/// <summary>
		/// Sets the display mode text even on nodes that never run setup, and leaves view_info null
		/// until OnSetupDoc runs.
		/// </summary>
		public model_view_node_pelvotor()
		{
			this.view_info = null;
			this.view_display_mode = "(0,1,2): ShowInMarkups = 0, ShowInViews = 1, ShowInBoth = 2";
		}
	}

	/// <summary>
	/// Request shape that pairs one set identifier with a list of per-model items.
	/// </summary>
	[Serializable]
	public class model_dod_set_object_request
	{
		public void setupDoc()
		{
			this.set_id = "The Glue Equipment Set ID";
			// A new list is built on each call, so calling setupDoc twice does not add more than
			// two items.
			this.model_list = new List<model_dod_set_object_request_item>();
			model_dod_set_object_request_item model_dod_set_object_request_item = new model_dod_set_object_request_item();
			model_dod_set_object_request_item.setupDoc();
			// The same item instance is added twice, so the list has two entries that refer to one
			// object; a change made through either entry shows in both.
			this.model_list.Add(model_dod_set_object_request_item);
			this.model_list.Add(model_dod_set_object_request_item);
		}
		public string set_id { get; set; }
		public List<model_dod_set_object_request_item> model_list { get; set; }
	}

	/// <summary>
	/// View tree for one model version: identifiers, name and the top-level nodes.
	/// </summary>
	[Serializable]
	public class model_view_tree_info_pelvotor
	{
		public void setupDoc()
		{
			this.model_id = "The master identifier for the model";
			// Sample version number; it is the only numeric field here, while the version
			// identifier is a string.
			this.model_version = 1;
			this.model_version_id = "The version identifier for this specific version of the model";
			this.model_name = "The name for the model";
			// Two top-level nodes, each built with false, so each gets one child folder node: four
			// nodes in all, with only the two top-level nodes carrying markups and object sets.
			this.view_tree = new model_view_node_pelvotor[2];
			this.view_tree[0] = new model_view_node_pelvotor();
			this.view_tree[0].setupDoc(false);
			this.view_tree[1] = new model_view_node_pelvotor();
			this.view_tree[1].setupDoc(false);
		}
		public string model_id { get; set; }
		public int model_version { get; set; }
		public string model_version_id { get; set; }
		public string model_name { get; set; }
		public model_view_node_pelvotor[] view_tree { get; set; }
	}

	/// <summary>
	/// Same tree shape as model_view_tree_info_pelvotor, plus fields for merged models.
	/// </summary>
	[Serializable]
	public class model_view_tree_response_v2
	{
		public void setupDoc()
		{
			this.model_id = "The master identifier for the model";
			this.model_version = 1;
			this.model_version_id = "The version identifier for this specific version of the model";
			this.model_name = "The name for the model";
			// Same four-node sample tree as model_view_tree_info_pelvotor builds.
			this.view_tree = new model_view_node_pelvotor[2];
			this.view_tree[0] = new model_view_node_pelvotor();
			this.view_tree[0].setupDoc(false);
			this.view_tree[1] = new model_view_node_pelvotor();
			this.view_tree[1].setupDoc(false);
			// An integer flag; the sample sets it to 1 and also fills merged_submodels to match.
			this.is_merged_model = 1;
			// One submodel entry, whose own setup adds another two-node view tree with its own
			// child folders, so the whole sample holds eight nodes.
			this.merged_submodels = new Autodesk.Bim360.Glue.Entities.model_view_tree_info_pelvotor[1];
			this.merged_submodels[0] = new Autodesk.Bim360.Glue.Entities.model_view_tree_info_pelvotor();
			this.merged_submodels[0].setupDoc();
		}
		public string model_id { get; set; }
		public int model_version { get; set; }
		public string model_version_id { get; set; }
		public string model_name { get; set; }
		public model_view_node_pelvotor[] view_tree { get; set; }
		public int is_merged_model { get; set; }
		public Autodesk.Bim360.Glue.Entities.model_view_tree_info_pelvotor[] merged_submodels { get; set; }
	}

	/// <summary>
	/// Response for a view update: the view's basic info plus one result per updated field.
	/// </summary>
	[Serializable]
	public class model_view_update_response_v1
	{
		public void setupDoc()
		{
			this.view_basic_info = new Autodesk.Bim360.Glue.Entities.model_view_basic_info();
			this.view_basic_info.setupDoc();
			// The three constructor arguments are, in order, the field name, the outcome and the
			// error message.
			Autodesk.Bim360.Glue.Entities.view_update_result view_update_result = new Autodesk.Bim360.Glue.Entities.view_update_result("The field being updated: (i.e. company)", "SUCCESS or FAILURE", "Any error message if appropriate");
			// The list is created before the add, so each setupDoc call yields exactly one result
			// entry.
			this.results = new List<Autodesk.Bim360.Glue.Entities.view_update_result>();
			this.results.Add(view_update_result);
		}
		public Autodesk.Bim360.Glue.Entities.model_view_basic_info view_basic_info { get; set; }
		public List<Autodesk.Bim360.Glue.Entities.view_update_result> results { get; set; }
	}

		/// <summary>
		/// Plain data holder for one notice, with no setupDoc; the sender and the recipients use
		/// notice_user, and the merged-model fields are integers rather than bools.
		/// </summary>
		public class notice_info
	{
		public Autodesk.Bim360.Glue.Entities.notice_user notice_sender { get; set; }
		public string notice_id { get; set; }
		public string notice_date { get; set; }
		public string notice_message { get; set; }
		public int is_read { get; set; }
		public string project_id { get; set; }
		public string project_name { get; set; }
		public string context_model_id { get; set; }
		public string context_version_id { get; set; }
		public string context_model_name { get; set; }
		public int is_merged_model { get; set; }
		public int is_merged_model_available { get; set; }
		public List<Autodesk.Bim360.Glue.Entities.action_info> notice_actions { get; set; }
		public List<Autodesk.Bim360.Glue.Entities.notice_user> notice_recipients { get; set; }
	}

		/// <summary>
		/// User fields carried inside notice_info for the sender and for each recipient.
		/// </summary>
		public class notice_user
	{
		public string user_id { get; set; }
		public string login_name { get; set; }
		public string first_name { get; set; }
		public string last_name { get; set; }
		public string email { get; set; }
	}

	/// <summary>
	/// One saved point filter with its audit fields. setupDoc writes descriptive text into all ten
	/// string properties.
	/// </summary>
	[Serializable]
	public class points_filter
	{
		public void setupDoc()
		{
			this.filter_id = "The ID for this filter";
			this.filter_name = "The name of the filter";
			this.description = "The filter description";
			this.filter = "The filter description";
			this.model_id = "The master identifier for the model";
			this.created_by = "The login_name of the creator of the filter";
			this.created_date = "The date the filter was created";
			this.modified_by = "The login_name of the last user to modify the filter";
			this.modified_date = "Date of last modification";
			this.action_id = "The action identifier used with the Display Component to view this filter";
		}
		public string filter_id { get; set; }
		public string created_by { get; set; }
		public string created_date { get; set; }
		public string modified_by { get; set; }
		public string modified_date { get; set; }
		public string model_id { get; set; }
		public string filter_name { get; set; }
		public string description { get; set; }
		public string filter { get; set; }
		public string action_id { get; set; }
	}

	/// <summary>
	/// Create response that wraps a single filled points_filter.
	/// </summary>
	[Serializable]
	public class points_filter_create_response_v1
	{
		public void setupDoc()
		{
			this.new_filter = new Autodesk.Bim360.Glue.Entities.points_filter();
			this.new_filter.setupDoc();
		}
		public Autodesk.Bim360.Glue.Entities.points_filter new_filter { get; set; }
	}

	/// <summary>
	/// Delete response: the deletion time text and the filter identifier.
	/// </summary>
	[Serializable]
	public class points_filter_delete_response_v1
	{
		public void setupDoc()
		{
			this.update_time = "The deletion time in GMT/UTC";
			this.filter_id = "The ID of the deleted filter";
		}
		public string update_time { get; set; }
		public string filter_id { get; set; }
	}

	/// <summary>
	/// List response for point filters with merged-model information.
	/// </summary>
	[Serializable]
	public class points_filter_list_response_v1
	{
		public void setupDoc()
		{
			this.model_id = "The Model ID for this request";
			this.model_name = "The Model Name for this request";
			this.filter_list = new List<Autodesk.Bim360.Glue.Entities.points_filter>();
			Autodesk.Bim360.Glue.Entities.points_filter points_filter = new Autodesk.Bim360.Glue.Entities.points_filter();
			points_filter.setupDoc();
			// One filter instance is added twice, so both entries refer to the same object.
			this.filter_list.Add(points_filter);
			this.filter_list.Add(points_filter);
			// Read from Count after both adds, so it is 2; moving this line above the adds would
			// record 0.
			this.filter_list_size = this.filter_list.Count;
			// An integer flag set to 1, matching the one submodel entry filled below.
			this.is_merged_model = 1;
			this.merged_submodels = new Autodesk.Bim360.Glue.Entities.glue_folder_node[1];
			this.merged_submodels[0] = new Autodesk.Bim360.Glue.Entities.glue_folder_node();
			this.merged_submodels[0].setupDoc();
		}
		public string model_id { get; set; }
		public string model_name { get; set; }
		public int is_merged_model { get; set; }
		public Autodesk.Bim360.Glue.Entities.glue_folder_node[] merged_submodels { get; set; }
		public int filter_list_size { get; set; }
		public List<Autodesk.Bim360.Glue.Entities.points_filter> filter_list { get; set; }
	}

	/// <summary>
	/// Pair of model identifier and name used in the models list of the values response.
	/// </summary>
	[Serializable]
	public class points_filter_model_info
	{
		public void setupDoc()
		{
			this.model_id = "The Glue Model ID";
			this.model_name = "The name of the Glue Model";
		}
		public string model_id { get; set; }
		public string model_name { get; set; }
	}

	/// <summary>
	/// Update response with the same shape as the create response: one filled filter.
	/// </summary>
	[Serializable]
	public class points_filter_update_response_v1
	{
		public void setupDoc()
		{
			this.new_filter = new Autodesk.Bim360.Glue.Entities.points_filter();
			this.new_filter.setupDoc();
		}
		public Autodesk.Bim360.Glue.Entities.points_filter new_filter { get; set; }
	}

	/// <summary>
	/// Response that offers sample values for each point attribute, plus the models they come from.
	/// </summary>
	[Serializable]
	public class points_filter_values_response_v1
	{
		public void setupDoc()
		{
			// The List constructor copies the array's elements into a new list, so the list can
			// later grow without touching the array.
			this.description = new List<string>(new string[]
			{
				"Point Description 1",
				"Point Description 2"
			});
			this.point_type = new List<string>(new string[]
			{
				"Point Type 1",
				"Point Type 2"
			});
			this.point_role = new List<string>(new string[]
			{
				"Point Role 1",
				"Point Role 2"
			});
			this.point_id_prefix = new List<string>(new string[]
			{
				"Point ID Prefix 1",
				"Point ID Prefix 2"
			});
			this.point_number = new List<string>(new string[]
			{
				"Point ID Suffix 1",
				"Point ID Suffix 2"
			});
			// One model entry, filled by its own setupDoc.
			this.models = new List<Autodesk.Bim360.Glue.Entities.points_filter_model_info>();
			Autodesk.Bim360.Glue.Entities.points_filter_model_info points_filter_model_info = new Autodesk.Bim360.Glue.Entities.points_filter_model_info();
			points_filter_model_info.setupDoc();
			this.models.Add(points_filter_model_info);
		}
		public List<string> description { get; set; }
		public List<string> point_type { get; set; }
		public List<string> point_role { get; set; }
		public List<string> point_id_prefix { get; set; }
		public List<string> point_number { get; set; }
		public List<Autodesk.Bim360.Glue.Entities.points_filter_model_info> models { get; set; }
	}

	/// <summary>
	/// Response that lists points for a model, including merged-model information.
	/// </summary>
	[Serializable]
	public class points_points_response_v1
	{
		public void setupDoc()
		{
			this.model_id = "The Model ID for this request";
			this.model_name = "The Model Name for this request";
			this.is_merged_model = 1;
			this.merged_submodels = new Autodesk.Bim360.Glue.Entities.glue_folder_node[1];
			this.merged_submodels[0] = new Autodesk.Bim360.Glue.Entities.glue_folder_node();
			this.merged_submodels[0].setupDoc();
			// A single point is filled once and then added three times below, so all three entries
			// refer to one object.
			Autodesk.Bim360.Glue.Entities.model_point model_point = new Autodesk.Bim360.Glue.Entities.model_point();
			model_point.setupDoc();
			this.point_list = new List<Autodesk.Bim360.Glue.Entities.model_point>();
			this.point_list.Add(model_point);
			this.point_list.Add(model_point);
			this.point_list.Add(model_point);
			// Taken from Count after the three adds, giving 3.
			this.point_list_size = this.point_list.Count;
		}
		public string model_id { get; set; }
		public string model_name { get; set; }
		public int is_merged_model { get; set; }
		public Autodesk.Bim360.Glue.Entities.glue_folder_node[] merged_submodels { get; set; }
		public int point_list_size { get; set; }
		public List<Autodesk.Bim360.Glue.Entities.model_point> point_list { get; set; }
	}

	/// <summary>
	/// Response for a chunked point upload, with totals plus lists of per-point results.
	/// </summary>
	[Serializable]
	public class points_upload_response_v1
	{
		public void setupDoc()
		{
			this.upload_time = "The time for the chunk upload in GMT/UTC";
			this.upload_complete = 1;
			// The L suffix makes the literal a long, to match the long property.
			this.upload_total_size = 1L;
			this.md5_checksum = "MD5 Checksum for the entire file";
			// One chunk part, filled by its own setupDoc.
			this.points_chunk_parts = new Autodesk.Bim360.Glue.Entities.model_point_chunk_part[1];
			this.points_chunk_parts[0] = new Autodesk.Bim360.Glue.Entities.model_point_chunk_part();
			this.points_chunk_parts[0].setupDoc();
			// The three counters are set on their own and are not computed from the lists below,
			// so the sample shows 0 while the lists hold three entries.
			this.points_total = 0;
			this.points_success = 0;
			this.points_failures = 0;
			// One result object backs all three entries: two in success_list and one in
			// failure_list.
			Autodesk.Bim360.Glue.Entities.model_point_result model_point_result = new Autodesk.Bim360.Glue.Entities.model_point_result();
			model_point_result.setupDoc();
			this.success_list = new List<Autodesk.Bim360.Glue.Entities.model_point_result>();
			this.failure_list = new List<Autodesk.Bim360.Glue.Entities.model_point_result>();
			this.success_list.Add(model_point_result);
			this.success_list.Add(model_point_result);
			this.failure_list.Add(model_point_result);
		}
		public string upload_time { get; set; }
		public int upload_complete { get; set; }
		public long upload_total_size { get; set; }
		public string md5_checksum { get; set; }
		public Autodesk.Bim360.Glue.Entities.model_point_chunk_part[] points_chunk_parts { get; set; }
		public int points_total { get; set; }
		public int points_success { get; set; }
		public int points_failures { get; set; }
		public List<Autodesk.Bim360.Glue.Entities.model_point_result> success_list { get; set; }
		public List<Autodesk.Bim360.Glue.Entities.model_point_result> failure_list { get; set; }
	}

	/// <summary>
	/// Delete response: the time text and the project identifier.
	/// </summary>
	[Serializable]
	public class project_delete_response_v1
	{
		public void setupDoc()
		{
			this.update_time = "The delete time in GMT/UTC";
			this.project_id = "The ID of the deleted project";
		}
		public string update_time { get; set; }
		public string project_id { get; set; }
	}

	/// <summary>
	/// Create response for a project folder: time, project and new folder identifiers.
	/// </summary>
	[Serializable]
	public class project_folder_create_response_v1
	{
		public void setupDoc()
		{
			this.update_time = "The create time in GMT/UTC";
			this.project_id = "The ID of the project";
			this.folder_id = "The ID of the newly created folder";
		}
		public string update_time { get; set; }
		public string project_id { get; set; }
		public string folder_id { get; set; }
	}

	/// <summary>
	/// Delete response for a project folder, with the same three fields as the create response.
	/// </summary>
	[Serializable]
	public class project_folder_delete_response_v1
	{
		public void setupDoc()
		{
			this.update_time = "The delete time in GMT/UTC";
			this.project_id = "The ID of the project";
			this.folder_id = "The ID of the deleted folder";
		}
		public string update_time { get; set; }
		public string project_id { get; set; }
		public string folder_id { get; set; }
	}

	/// <summary>
	/// Rename response for a project folder, with the same three fields.
	/// </summary>
	[Serializable]
	public class project_folder_rename_response_v1
	{
		public void setupDoc()
		{
			this.update_time = "The delete time in GMT/UTC";
			this.project_id = "The ID of the project";
			this.folder_id = "The ID of the renamed folder";
		}
		public string update_time { get; set; }
		public string project_id { get; set; }
		public string folder_id { get; set; }
	}

	/// <summary>
	/// Full project record, with optional folder tree, roster and recent models.
	/// </summary>
	[Serializable]
	public class project_info_response_v1
	{
		/// <summary>
		/// Created at construction rather than in setupDoc, so each setupDoc call appends to the
		/// same list: two calls leave two entries.
		/// </summary>
		public List<Autodesk.Bim360.Glue.Entities.recent_model_info> recent_model_info = new List<Autodesk.Bim360.Glue.Entities.recent_model_info>();
		public string project_id { get; set; }
		public string project_name { get; set; }
		public string company_id { get; set; }
		public string created_date { get; set; }
		public string modify_date { get; set; }
		public string modify_user { get; set; }
		public string cmic_company_code { get; set; }
		public string cmic_project_code { get; set; }
		public string cw_project_code { get; set; }
		public string start_date { get; set; }
		public string end_date { get; set; }
		public string status { get; set; }
		public string thumbnail_modified_date { get; set; }
		/// <summary>
		/// Nullable, so the value can be absent; setupDoc sets it to 0.
		/// </summary>
		public long? value_number { get; set; }
		public string value_currency { get; set; }
		public bool has_views { get; set; }
		public bool has_markups { get; set; }
		public bool has_clashes { get; set; }
		public bool has_points { get; set; }
		public int total_member_count { get; set; }
		public int total_project_admin_count { get; set; }
		public int total_views_count { get; set; }
		public int total_markups_count { get; set; }
		public string last_activity_date { get; set; }
		public List<string> permissions { get; set; }
		public string pelvotor_version { get; set; }
		/// <summary>
		/// Public fields rather than properties; both stay null unless setupDoc runs with
		/// emptyProject false.
		/// </summary>
		public Autodesk.Bim360.Glue.Entities.glue_folder_node[] folder_tree;
		public Autodesk.Bim360.Glue.Entities.user_info_response_v1[] project_roster;
		/// <summary>
		/// Fills the scalar fields first, then either stops or adds the nested samples. With
		/// emptyProject true, it returns before the folder tree, the roster and the recent model
		/// are built, so recent_model_info stays an empty list instead of becoming null.
		/// </summary>
		public void setupDoc(bool emptyProject = false)
		{
			this.project_id = "The BIM 360 Glue Project ID";
			this.project_name = "The name for the project (URL Encoded)";
			this.company_id = "The Company ID for the Project";
			this.created_date = "The date the Project was added";
			this.modify_date = "The date the Project name was last modified";
			this.modify_user = "The user by whom the Project was last modified";
			this.cmic_company_code = "CMiC company code for integration";
			this.cmic_project_code = "CMiC company code for integration";
			this.cw_project_code = "Constructware company code for integration";
			this.start_date = "The date the Project was started";
			this.end_date = "The date the Project ends";
			this.status = "Project status: active, inactive or archived";
			this.last_activity_date = "The last date there was Project activity";
			this.permissions = new List<string>();
			this.permissions.Add("List of special permissions for project");
			// Wraps 0 as a long? with a value, which differs from leaving the property null.
			this.value_number = new long?(0L);
			this.value_currency = "The ISO 4217 Currency Code";
			this.has_views = false;
			this.has_markups = true;
			this.has_clashes = false;
			this.has_points = false;
			// Nulls both arrays explicitly, so a reused instance drops any tree or roster it held
			// before.
			if (emptyProject)
			{
				this.folder_tree = null;
				this.project_roster = null;
				return;
			}
			// The initializer leaves slot 1 null, and the next lines fill it, so both slots end up
			// holding set-up nodes.
			this.folder_tree = new Autodesk.Bim360.Glue.Entities.glue_folder_node[]
			{
				new Autodesk.Bim360.Glue.Entities.glue_folder_node(),
				null
			};
			this.folder_tree[0].setupDoc();
			this.folder_tree[1] = new Autodesk.Bim360.Glue.Entities.glue_folder_node();
			this.folder_tree[1].setupDoc();
			// Same two-step fill as the folder tree: slot 1 starts null and is filled two lines
			// later.
			this.project_roster = new Autodesk.Bim360.Glue.Entities.user_info_response_v1[]
			{
				new Autodesk.Bim360.Glue.Entities.user_info_response_v1(),
				null
			};
			this.project_roster[0].setupDoc();
			this.project_roster[1] = new Autodesk.Bim360.Glue.Entities.user_info_response_v1();
			this.project_roster[1].setupDoc();
			// The local has the same name as the field, so the add below uses this. to reach the
			// list.
			Autodesk.Bim360.Glue.Entities.recent_model_info recent_model_info = new Autodesk.Bim360.Glue.Entities.recent_model_info();
			recent_model_info.setupDoc();
			this.recent_model_info.Add(recent_model_info);
		}
	}

	/// <summary>
	/// One page of project records plus paging numbers.
	/// </summary>
	[Serializable]
	public class project_list_response_v1
	{
		/// <summary>
		/// A public field, unlike the paging values, which are properties.
		/// </summary>
		public project_info_response_v1[] project_list;
		public int page { get; set; }
		public int page_size { get; set; }
		public int total_result_size { get; set; }
		public int more_pages { get; set; }
		public void setupDoc()
		{
			this.project_list = new project_info_response_v1[2];
			this.project_list[0] = new project_info_response_v1();
			// true keeps each entry free of folder trees, rosters and recent models.
			this.project_list[0].setupDoc(true);
			this.project_list[1] = new project_info_response_v1();
			this.project_list[1].setupDoc(true);
			// Sample paging values that agree with the two entries: page 1 of size 2 holds all 2
			// results, so more_pages is 0.
			this.page = 1;
			this.page_size = 2;
			this.total_result_size = 2;
			this.more_pages = 0;
		}
	}

	/// <summary>
	/// Result of sending a notice: status text, new notice identifier and creation time.
	/// </summary>
	[Serializable]
	public class project_notice_send_response_v1
	{
		public void setupDoc()
		{
			this.status = "The status (SUCCESS or FAIL) for sending notifications";
			this.notice_id = "The ID for the newly created notice";
			this.creation_date = "The creation date/time for the notice";
		}
		public string status { get; set; }
		public string notice_id { get; set; }
		public string creation_date { get; set; }
	}

	/// <summary>
	/// Rename response for a project: time text and project identifier.
	/// </summary>
	[Serializable]
	public class project_rename_response_v1
	{
		public void setupDoc()
		{
			this.update_time = "The delete time in GMT/UTC";
			this.project_id = "The ID of the project";
		}
		public string update_time { get; set; }
		public string project_id { get; set; }
	}

	/// <summary>
	/// The single string describes the response; it says the call returns image file contents
	/// instead of JSON or XML.
	/// </summary>
	[Serializable]
	public class project_thumbnail_response_v1
	{
		public void setupDoc()
		{
			this.response = "The response for this call will be the image file contents for the project thumbnail requested. JSON/XML will NOT be returned by this call.";
		}
		public string response { get; set; }
	}

	/// <summary>
	/// Response for a project thumbnail upload: upload time and project identifier.
	/// </summary>
	[Serializable]
	public class project_thumbnail_upload_response_v1
	{
		public void setupDoc()
		{
			this.upload_time = "The time for the chunk upload in GMT/UTC";
			this.project_id = "Id of the project with updated thumbnail";
		}
		public string upload_time { get; set; }
		public string project_id { get; set; }
	}

	/// <summary>
	/// Project header with its folder tree.
	/// </summary>
	[Serializable]
	public class project_tree_response_v1
	{
		public Autodesk.Bim360.Glue.Entities.glue_folder_node[] folder_tree;
		/// <summary>
		/// setupDoc does not assign this, so it stays null in the sample.
		/// </summary>
		public Autodesk.Bim360.Glue.Entities.glue_folder_node[] folder_only_structure;
		/// <summary>
		/// With emptyProject true, it sets only the scalar fields and nulls folder_tree; otherwise
		/// it adds two folder nodes, each filled by its own setupDoc.
		/// </summary>
		public void setupDoc(bool emptyProject = false)
		{
			this.project_id = "The BIM 360 Glue Project ID";
			this.project_name = "The name for the project (URL Encoded)";
			this.company_id = "The Company ID for the Project";
			this.created_date = "The date the Project was added";
			this.modify_date = "The date the Project name was last modified";
			this.last_activity_date = "The last date there was Project activity";
			if (emptyProject)
			{
				this.folder_tree = null;
				return;
			}
			this.folder_tree = new Autodesk.Bim360.Glue.Entities.glue_folder_node[2];
			this.folder_tree[0] = new Autodesk.Bim360.Glue.Entities.glue_folder_node();
			this.folder_tree[0].setupDoc();
			this.folder_tree[1] = new Autodesk.Bim360.Glue.Entities.glue_folder_node();
			this.folder_tree[1].setupDoc();
		}
		public string project_id { get; set; }
		public string project_name { get; set; }
		public string company_id { get; set; }
		public string created_date { get; set; }
		public string modify_date { get; set; }
		public string last_activity_date { get; set; }
	}

	/// <summary>
	/// Pairs the updated project's record with the per-field results; it has no setupDoc.
	/// </summary>
	[Serializable]
	public class project_update_response_v1
	{
		public Autodesk.Bim360.Glue.Entities.project_info_response_v1 project_info { get; set; }
		public List<Autodesk.Bim360.Glue.Entities.project_update_result> results { get; set; }
	}

	/// <summary>
	/// Outcome for one field of a project update.
	/// </summary>
	[Serializable]
	public class project_update_result
	{
		/// <summary>
		/// Sets all three strings to empty so that a default instance has no null members.
		/// </summary>
		public project_update_result()
		{
			this.field = "";
			this.result = "";
			this.error_msg = "";
		}
		/// <summary>
		/// The arguments are, in order, the field name, the result and the error message.
		/// </summary>
		public project_update_result(string aField, string aResult, string eMsg)
		{
			this.field = aField;
			this.result = aResult;
			this.error_msg = eMsg;
		}
		public string field { get; set; }
		public string result { get; set; }
		public string error_msg { get; set; }
	}

	/// <summary>
	/// Project header with its member roster.
	/// </summary>
	[Serializable]
	public class project_users_response_v1
	{
		public Autodesk.Bim360.Glue.Entities.user_roster_info_v1[] project_roster;
		/// <summary>
		/// The userTypesList argument goes unchanged to each roster entry's setupDoc; by default it
		/// is an empty string.
		/// </summary>
		public void setupDoc(string userTypesList = "")
		{
			this.project_id = "The BIM 360 Glue Project ID";
			this.project_name = "The name for the project (URL Encoded)";
			this.company_id = "The Company ID for the Project";
			this.created_date = "The date the Project was added";
			this.modify_date = "The date the Project name was last modified";
			this.last_activity_date = "The last date there was Project activity";
			// Two entries, each a separate instance, unlike the lists in this file that repeat one
			// object.
			this.project_roster = new Autodesk.Bim360.Glue.Entities.user_roster_info_v1[2];
			this.project_roster[0] = new Autodesk.Bim360.Glue.Entities.user_roster_info_v1();
			this.project_roster[0].setupDoc(userTypesList);
			this.project_roster[1] = new Autodesk.Bim360.Glue.Entities.user_roster_info_v1();
			this.project_roster[1].setupDoc(userTypesList);
		}
		public string project_id { get; set; }
		public string project_name { get; set; }
		public string company_id { get; set; }
		public string created_date { get; set; }
		public string modify_date { get; set; }
		public string last_activity_date { get; set; }
	}

	/// <summary>
	/// Response for adding a user to a project roster: time, project, user identifier and login
	/// name.
	/// </summary>
	[Serializable]
	public class project_user_add_response_v1
	{
		public void setupDoc()
		{
			this.update_time = "The create time in GMT/UTC";
			this.project_id = "The ID of the project";
			this.user_id = "The User ID added to the Project roster";
			this.login_name = "The login name of the user added to the Project roster";
		}
		public string update_time { get; set; }
		public string project_id { get; set; }
		public string user_id { get; set; }
		public string login_name { get; set; }
	}

	/// <summary>
	/// Response for removing a user from a project roster, with the same four fields.
	/// </summary>
	[Serializable]
	public class project_user_delete_response_v1
	{
		public void setupDoc()
		{
			this.update_time = "The create time in GMT/UTC";
			this.project_id = "The ID of the project";
			this.user_id = "The User ID delete from the Project roster";
			this.login_name = "The login name of the user deleted from the Project roster";
		}
		public string update_time { get; set; }
		public string project_id { get; set; }
		public string user_id { get; set; }
		public string login_name { get; set; }
	}

	/// <summary>
	/// Notification settings for one user in one project, with identifying fields.
	/// </summary>
	[Serializable]
	public class project_user_notification_get_settings_response_v1
	{
		/// <summary>
		/// A public field, filled with descriptive text by the nested setupDoc.
		/// </summary>
		public Autodesk.Bim360.Glue.Entities.project_user_notification_settings notification_settings;
		public void setupDoc()
		{
			this.project_id = "The BIM 360 Glue Project ID";
			this.project_name = "The name for the project (URL Encoded)";
			this.company_id = "The Company ID for the Project";
			this.user_id = "The user_id of the account being queried";
			this.login_name = "The user login name for the account";
			this.notification_settings = new Autodesk.Bim360.Glue.Entities.project_user_notification_settings();
			this.notification_settings.setupDoc();
		}
		public string project_id { get; set; }
		public string project_name { get; set; }
		public string company_id { get; set; }
		public string user_id { get; set; }
		public string login_name { get; set; }
	}

	/// <summary>
	/// One page of notification actions with paging values.
	/// </summary>
	[Serializable]
	public class project_user_notification_list_response_v1
	{
		public Autodesk.Bim360.Glue.Entities.action_info[] action_list;
		public int page { get; set; }
		public int page_size { get; set; }
		public int total_result_size { get; set; }
		public int more_pages { get; set; }
		public void setupDoc()
		{
			// Two separate action instances, each filled by its own setupDoc.
			this.action_list = new Autodesk.Bim360.Glue.Entities.action_info[2];
			this.action_list[0] = new Autodesk.Bim360.Glue.Entities.action_info();
			this.action_list[0].setupDoc();
			this.action_list[1] = new Autodesk.Bim360.Glue.Entities.action_info();
			this.action_list[1].setupDoc();
			// Paging values that agree with the two entries: page 1 of size 2 holds both, so
			// more_pages is 0.
			this.page = 1;
			this.page_size = 2;
			this.total_result_size = 2;
			this.more_pages = 0;
		}
	}

	/// <summary>
	/// Per-category notification switches held as strings.
	/// </summary>
	[Serializable]
	public class project_user_notification_settings
	{
		/// <summary>
		/// Overwrites the "0" values set by the constructor with text that describes each switch.
		/// </summary>
		public void setupDoc()
		{
			this.model = "1 or 0: Notify on Model changes";
			this.mergedmodel = "1 or 0: Notify on Model changes";
			this.view = "1 or 0: Notify on View changes";
			this.markup = "1 or 0: Notify on Markup changes";
			this.rfi = "1 or 0: Notify on RFI changes";
			this.clashreport = "1 or 0: Notify on Clash Reports";
			this.attachment = "1 or 0: Notify on Attachment changes";
			this.animation = "1 or 0: Notify on Animations";
			this.submittal = "1 or 0: Notify on Submittals";
			this.clashtestversion = "1 or 0: Clash Test Created";
			this.clashtestdelete = "1 or 0: Clash Test Deleted";
			this.issue = "1 or 0: Issue Created";
		}
		/// <summary>
		/// Sets every switch to "0", so a new instance is fully off until a caller changes it.
		/// </summary>
		public project_user_notification_settings()
		{
			this.model = "0";
			this.mergedmodel = "0";
			this.view = "0";
			this.markup = "0";
			this.rfi = "0";
			this.clashreport = "0";
			this.attachment = "0";
			this.animation = "0";
			this.submittal = "0";
			this.clashtestversion = "0";
			this.clashtestdelete = "0";
			this.issue = "0";
		}
		public string model { get; set; }
		public string mergedmodel { get; set; }
		public string view { get; set; }
		public string markup { get; set; }
		public string rfi { get; set; }
		public string clashreport { get; set; }
		public string attachment { get; set; }
		public string animation { get; set; }
		public string submittal { get; set; }
		public string clashtestversion { get; set; }
		public string clashtestdelete { get; set; }
		public string issue { get; set; }
	}

	/// <summary>
	/// A company identifier with a collection of published models.
	/// </summary>
	[Serializable]
	public class published_models_result_set
	{
		public void setupDoc()
		{
			this.company_id = "The Company ID for the published model result set";
			Autodesk.Bim360.Glue.Entities.model_base_info model_base_info = new Autodesk.Bim360.Glue.Entities.model_base_info();
			// A static setupDoc on model_base_info that takes the instance as its argument, unlike
			// the instance calls used elsewhere here.
			Autodesk.Bim360.Glue.Entities.model_base_info.setupDoc(model_base_info);
			// Set after the setup call, so the sample shows 1 whatever that call wrote into
			// published.
			model_base_info.published = 1;
			// Uses Collection<T> from System.Collections.ObjectModel rather than List<T>.
			this.published_models = new System.Collections.ObjectModel.Collection<Autodesk.Bim360.Glue.Entities.model_base_info>();
			// The same instance is added twice, so both entries refer to one object.
			this.published_models.Add(model_base_info);
			this.published_models.Add(model_base_info);
		}
		public string company_id { get; set; }
		public System.Collections.ObjectModel.Collection<Autodesk.Bim360.Glue.Entities.model_base_info> published_models { get; set; }
	}

	/// <summary>
	/// One page of registered devices with paging values.
	/// </summary>
	[Serializable]
	public class push_notifications_device_info_response_v1
	{
		public Autodesk.Bim360.Glue.Entities.device_base_info[] device_list;
		public void setupDoc()
		{
			// Two separate device instances, each filled by its own setupDoc.
			this.device_list = new Autodesk.Bim360.Glue.Entities.device_base_info[2];
			this.device_list[0] = new Autodesk.Bim360.Glue.Entities.device_base_info();
			this.device_list[0].setupDoc();
			this.device_list[1] = new Autodesk.Bim360.Glue.Entities.device_base_info();
			this.device_list[1].setupDoc();
			this.page = 1;
			this.page_size = 2;
			this.total_result_size = 2;
			this.more_pages = 0;
		}
		public int page { get; set; }
		public int page_size { get; set; }
		public int total_result_size { get; set; }
		public int more_pages { get; set; }
	}

	/// <summary>
	/// Register response for a device token: record identifier and time text.
	/// </summary>
	[Serializable]
	public class push_notifications_ios_device_token_register_response_v1
	{
		public void setupDoc()
		{
			this.device_id = "The device token record identifier you just registered.";
			this.update_time = "The registeration (add or update) time in GMT/UTC.";
		}
		public string device_id { get; set; }
		public string update_time { get; set; }
	}

	/// <summary>
	/// Response that marks a device invalid, with the same two fields.
	/// </summary>
	[Serializable]
	public class push_notifications_ios_invalid_device_response_v1
	{
		public void setupDoc()
		{
			this.device_id = "The device token record identifier you just registered.";
			this.update_time = "The update time in GMT/UTC.";
		}
		public string device_id { get; set; }
		public string update_time { get; set; }
	}

	/// <summary>
	/// Holds only the status text for the send call.
	/// </summary>
	[Serializable]
	public class push_notifications_ios_notification_send_response_v1
	{
		public void setupDoc()
		{
			this.api_call_result = "The status (SUCCESS or FAIL) for invoking the API call.";
		}
		public string api_call_result { get; set; }
	}

	/// <summary>
	/// One recently used model; is_merged is a bool here, while other classes in this file use
	/// integer merged flags.
	/// </summary>
	public class recent_model_info
	{
		public void setupDoc()
		{
			this.model_id = "Id that is the same for all versions of a model";
			this.model_version_id = "Id that is unique this specific version of a model";
			this.is_merged = false;
			this.model_name = "Name of the model (URL Encoded)";
		}
		public string model_id { get; set; }
		public string model_version_id { get; set; }
		public bool is_merged { get; set; }
		public string model_name { get; set; }
	}

	/// <summary>
	/// Identifies objects in one model version through two string arrays.
	/// </summary>
	[Serializable]
	public class object_identifier
	{
		public string model_version_id { get; set; }
		public string[] path_ids { get; set; }
		public string[] object_name { get; set; }
	}

	/// <summary>
	/// Wraps an array of object identifiers.
	/// </summary>
	[Serializable]
	public class object_indices
	{
		public Autodesk.Bim360.Glue.Entities.object_identifier[] object_identifiers { get; set; }
		public void setupDoc()
		{
			Autodesk.Bim360.Glue.Entities.object_identifier object_identifier = new Autodesk.Bim360.Glue.Entities.object_identifier();
			object_identifier.model_version_id = "Identifier of a specific version of a model";
			// The sample's first entry describes the field, and the second gives an example path
			// of slash-separated numbers.
			object_identifier.path_ids = new string[]
			{
				"Pelvotor path id",
				"example: 0/14/0/2/19"
			};
			object_identifier.object_name = new string[]
			{
				"Floor [359976]",
				"Basic Wall [337437]"
			};
			// Single-element array that holds the one sample identifier.
			this.object_identifiers = new Autodesk.Bim360.Glue.Entities.object_identifier[1];
			this.object_identifiers[0] = object_identifier;
		}
	}

	/// <summary>
	/// Activation response that returns only the user identifier.
	/// </summary>
	[Serializable]
	public class security_activate_response_v1
	{
		public void setupDoc()
		{
			this.user_id = "The BIM 360 Glue user identifier for this user";
		}
		public string user_id { get; set; }
	}

	/// <summary>
	/// Flat user record with no setupDoc; sessions and disabled are integers.
	/// </summary>
	[Serializable]
	public class security_add_ex_response_v1
	{
		public string user_id { get; set; }
		public string login_name { get; set; }
		public string first_name { get; set; }
		public string last_name { get; set; }
		public string company { get; set; }
		public string created_date { get; set; }
		public int num_sessions { get; set; }
		public int disabled { get; set; }
		public string user_type { get; set; }
		public string autodesk_id { get; set; }
		public string email { get; set; }
	}
}
