using System;

namespace Autodesk.Bim360.Glue.Entities.Clash
{

    /// <summary>
    /// One clash result set. It ties a clash settings id and version to two models, each given as a
    /// model id and a version id, with path1 and path2 as free strings. All Guids are non-nullable
    /// and read as Guid.Empty when unset. last_modified is a plain DateTime, and state is a free
    /// string.
    /// </summary>
    public class clash_set
    {
        
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public System.Guid id { get; set; }        
        
        /// <summary>
        /// Gets or sets the clash_settings_id.
        /// </summary>
        public System.Guid clash_settings_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the clash_settings_version_id.
        /// </summary>
        public System.Guid clash_settings_version_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the path1.
        /// </summary>
        public string path1 { get; set; }        
        
        /// <summary>
        /// Gets or sets the path2.
        /// </summary>
        public string path2 { get; set; }        
        
        /// <summary>
        /// Gets or sets the dod_model_1.
        /// </summary>
        public System.Guid dod_model_1 { get; set; }        
        
        /// <summary>
        /// Gets or sets the dod_model_version_1.
        /// </summary>
        public System.Guid dod_model_version_1 { get; set; }        
        
        /// <summary>
        /// Gets or sets the dod_model_2.
        /// </summary>
        public System.Guid dod_model_2 { get; set; }        
        
        /// <summary>
        /// Gets or sets the dod_model_version_2.
        /// </summary>
        public System.Guid dod_model_version_2 { get; set; }        
        
        /// <summary>
        /// Gets or sets the last_modified.
        /// </summary>
        public System.DateTime last_modified { get; set; }        
        
        /// <summary>
        /// Gets or sets the abus_project_id.
        /// </summary>
        public System.Guid abus_project_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        public string state { get; set; }        
    }
}
