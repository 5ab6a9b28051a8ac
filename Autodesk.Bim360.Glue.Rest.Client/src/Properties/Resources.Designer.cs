namespace Autodesk.Bim360.Glue.Rest.Client.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Bim360.Glue.Rest.Client.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ERROR_EMPTY_RESPONSE {
            get {
                return ResourceManager.GetString("ERROR_EMPTY_RESPONSE", resourceCulture);
            }
        }
        
        internal static string ERROR_INTERNAL_ERROR {
            get {
                return ResourceManager.GetString("ERROR_INTERNAL_ERROR", resourceCulture);
            }
        }
        
        internal static string ERROR_INVALID_AUTH_TOKEN {
            get {
                return ResourceManager.GetString("ERROR_INVALID_AUTH_TOKEN", resourceCulture);
            }
        }
        
        internal static string ERROR_INVALID_BASE_URL {
            get {
                return ResourceManager.GetString("ERROR_INVALID_BASE_URL", resourceCulture);
            }
        }
        
        internal static string ERROR_INVALID_CALL_PARAMETERS {
            get {
                return ResourceManager.GetString("ERROR_INVALID_CALL_PARAMETERS", resourceCulture);
            }
        }
        
        internal static string ERROR_INVALID_COMPANY_ID {
            get {
                return ResourceManager.GetString("ERROR_INVALID_COMPANY_ID", resourceCulture);
            }
        }
        
        internal static string ERROR_INVALID_DEV_KEY {
            get {
                return ResourceManager.GetString("ERROR_INVALID_DEV_KEY", resourceCulture);
            }
        }
        
        internal static string ERROR_INVALID_KEY_SECRET {
            get {
                return ResourceManager.GetString("ERROR_INVALID_KEY_SECRET", resourceCulture);
            }
        }
        
        internal static string ERROR_MD5_CHECKSUM {
            get {
                return ResourceManager.GetString("ERROR_MD5_CHECKSUM", resourceCulture);
            }
        }
        
        internal static string ERROR_PARSE {
            get {
                return ResourceManager.GetString("ERROR_PARSE", resourceCulture);
            }
        }
        
        internal static string ERROR_REQUEST_CANCELLED {
            get {
                return ResourceManager.GetString("ERROR_REQUEST_CANCELLED", resourceCulture);
            }
        }
        
        internal static string ERROR_SERVER_ERROR {
            get {
                return ResourceManager.GetString("ERROR_SERVER_ERROR", resourceCulture);
            }
        }
        
        internal static string ERROR_SERVER_UNAVAILABLE {
            get {
                return ResourceManager.GetString("ERROR_SERVER_UNAVAILABLE", resourceCulture);
            }
        }
        
        internal static string ERROR_THUMBNAIL_DOES_NOT_EXIST {
            get {
                return ResourceManager.GetString("ERROR_THUMBNAIL_DOES_NOT_EXIST", resourceCulture);
            }
        }
        
        internal static string ERROR_THUMBNAIL_TOO_LARGE {
            get {
                return ResourceManager.GetString("ERROR_THUMBNAIL_TOO_LARGE", resourceCulture);
            }
        }
        
        internal static string ERROR_UNABLE_TO_GET_DATA {
            get {
                return ResourceManager.GetString("ERROR_UNABLE_TO_GET_DATA", resourceCulture);
            }
        }
        
        internal static string ERROR_UNABLE_TO_WRITE_FILE {
            get {
                return ResourceManager.GetString("ERROR_UNABLE_TO_WRITE_FILE", resourceCulture);
            }
        }
        
        internal static string ERROR_UPLOAD_ACTIVE {
            get {
                return ResourceManager.GetString("ERROR_UPLOAD_ACTIVE", resourceCulture);
            }
        }
    }
}
