namespace Connectivity.Explorer.Item {
    /// <summary>
    ///   Strongly typed access to the item strings and images (res/Resource.resx), in the form of
    ///   DarkResource and LightResource beside it.
    /// </summary>
    public class Resource {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resource() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Connectivity.Explorer.Item.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static global::System.Drawing.Bitmap AddWaterMarkItem_16 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("AddWaterMarkItem_16", resourceCulture))); }
        }

        public static global::System.Drawing.Bitmap RemoveWaterMarkItem_16 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("RemoveWaterMarkItem_16", resourceCulture))); }
        }

        public static global::System.Drawing.Bitmap ChangeOrder_Vis_32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ChangeOrder_Vis_32", resourceCulture))); }
        }

        public static global::System.Drawing.Bitmap Item_Vis_32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Item_Vis_32", resourceCulture))); }
        }

        public static global::System.Drawing.Bitmap ItemPropertyWriteBack_32 {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ItemPropertyWriteBack_32", resourceCulture))); }
        }

        public static string AssocFileLinkTypeBlank {
            get { return ResourceManager.GetString("AssocFileLinkTypeBlank", resourceCulture); }
        }

        public static string AssocFileLinkTypeFieldName {
            get { return ResourceManager.GetString("AssocFileLinkTypeFieldName", resourceCulture); }
        }

        public static string AssocFileLinkTypePrimary {
            get { return ResourceManager.GetString("AssocFileLinkTypePrimary", resourceCulture); }
        }

        public static string AssocFileLinkTypePrimarySubcomponent {
            get { return ResourceManager.GetString("AssocFileLinkTypePrimarySubcomponent", resourceCulture); }
        }

        public static string AssocFileLinkTypeSecondary {
            get { return ResourceManager.GetString("AssocFileLinkTypeSecondary", resourceCulture); }
        }

        public static string AssocFileLinkTypeSecondarySubcomponent {
            get { return ResourceManager.GetString("AssocFileLinkTypeSecondarySubcomponent", resourceCulture); }
        }

        public static string AssocFileLinkTypeStandard {
            get { return ResourceManager.GetString("AssocFileLinkTypeStandard", resourceCulture); }
        }

        public static string AssocFileTypeAttachment {
            get { return ResourceManager.GetString("AssocFileTypeAttachment", resourceCulture); }
        }

        public static string AssocFileTypeComposition {
            get { return ResourceManager.GetString("AssocFileTypeComposition", resourceCulture); }
        }

        public static string AssocFileTypeDesignDocument {
            get { return ResourceManager.GetString("AssocFileTypeDesignDocument", resourceCulture); }
        }

        public static string AssocFileTypeFieldName {
            get { return ResourceManager.GetString("AssocFileTypeFieldName", resourceCulture); }
        }

        public static string AssocFileTypePinned {
            get { return ResourceManager.GetString("AssocFileTypePinned", resourceCulture); }
        }

        public static string ChangeBehaviorForMultipleItemsTitle {
            get { return ResourceManager.GetString("ChangeBehaviorForMultipleItemsTitle", resourceCulture); }
        }

        public static string CommitFailureDialogTitlePlural {
            get { return ResourceManager.GetString("CommitFailureDialogTitlePlural", resourceCulture); }
        }

        public static string CommitFailureDialogTitleSingular {
            get { return ResourceManager.GetString("CommitFailureDialogTitleSingular", resourceCulture); }
        }

        public static string CommitFailureInfo2Text {
            get { return ResourceManager.GetString("CommitFailureInfo2Text", resourceCulture); }
        }

        public static string CommitFailureListHeaderText {
            get { return ResourceManager.GetString("CommitFailureListHeaderText", resourceCulture); }
        }

        public static string CommitFailureMultipleInfoText {
            get { return ResourceManager.GetString("CommitFailureMultipleInfoText", resourceCulture); }
        }

        public static string CommitFailureSingleInfoText {
            get { return ResourceManager.GetString("CommitFailureSingleInfoText", resourceCulture); }
        }

        public static string IDS_CLOAKED_ROWS_WARNING {
            get { return ResourceManager.GetString("IDS_CLOAKED_ROWS_WARNING", resourceCulture); }
        }

        public static string ErrorCircularReferenceDetected {
            get { return ResourceManager.GetString("ErrorCircularReferenceDetected", resourceCulture); }
        }

        public static string ExpandAllWarning {
            get { return ResourceManager.GetString("ExpandAllWarning", resourceCulture); }
        }

        public static string IDS_ADDUNITDIALOG_FORM_ADDTITLE {
            get { return ResourceManager.GetString("IDS_ADDUNITDIALOG_FORM_ADDTITLE", resourceCulture); }
        }

        public static string IDS_ADDUNITDIALOG_NAME_REQUIRED {
            get { return ResourceManager.GetString("IDS_ADDUNITDIALOG_NAME_REQUIRED", resourceCulture); }
        }

        public static string IDS_ASSIGN_UPDATE_ITEM_STATUS {
            get { return ResourceManager.GetString("IDS_ASSIGN_UPDATE_ITEM_STATUS", resourceCulture); }
        }

        public static string IDS_BOMDIFF_DATA {
            get { return ResourceManager.GetString("IDS_BOMDIFF_DATA", resourceCulture); }
        }

        public static string IDS_BOMDIFF_NUM {
            get { return ResourceManager.GetString("IDS_BOMDIFF_NUM", resourceCulture); }
        }

        public static string IDS_BOMDIFF_STRUCTURAL {
            get { return ResourceManager.GetString("IDS_BOMDIFF_STRUCTURAL", resourceCulture); }
        }

        public static string IDS_BOM_DATE_TODAY {
            get { return ResourceManager.GetString("IDS_BOM_DATE_TODAY", resourceCulture); }
        }

        public static string IDS_BOM_LEVEL_COLUMN_HEADER {
            get { return ResourceManager.GetString("IDS_BOM_LEVEL_COLUMN_HEADER", resourceCulture); }
        }

        public static string IDS_BOM_OFF_ROW_EDIT_TOOLTIP {
            get { return ResourceManager.GetString("IDS_BOM_OFF_ROW_EDIT_TOOLTIP", resourceCulture); }
        }

        public static string IDS_BOM_ON_ROW_EDIT_TOOLTIP {
            get { return ResourceManager.GetString("IDS_BOM_ON_ROW_EDIT_TOOLTIP", resourceCulture); }
        }

        public static string IDS_BOM_ROW_FILTER_SHOW_ALL {
            get { return ResourceManager.GetString("IDS_BOM_ROW_FILTER_SHOW_ALL", resourceCulture); }
        }

        public static string IDS_BOM_ROW_FILTER_SHOW_OFF {
            get { return ResourceManager.GetString("IDS_BOM_ROW_FILTER_SHOW_OFF", resourceCulture); }
        }

        public static string IDS_BOM_ROW_FILTER_SHOW_ON {
            get { return ResourceManager.GetString("IDS_BOM_ROW_FILTER_SHOW_ON", resourceCulture); }
        }

        public static string IDS_BULK_RESTRICTION_WARNING {
            get { return ResourceManager.GetString("IDS_BULK_RESTRICTION_WARNING", resourceCulture); }
        }

        public static string IDS_COMPARED_TO_STRING {
            get { return ResourceManager.GetString("IDS_COMPARED_TO_STRING", resourceCulture); }
        }

        public static string IDS_DIFF_FOR_PROPERTY_MSG {
            get { return ResourceManager.GetString("IDS_DIFF_FOR_PROPERTY_MSG", resourceCulture); }
        }

        public static string IDS_GENERALCONTROL_ASSOCIATEDFILE_PRIMARYFILE {
            get { return ResourceManager.GetString("IDS_GENERALCONTROL_ASSOCIATEDFILE_PRIMARYFILE", resourceCulture); }
        }

        public static string IDS_GENERALCONTROL_ASSOCIATEDFILE_PRIMARYSUBCOMPFILE {
            get { return ResourceManager.GetString("IDS_GENERALCONTROL_ASSOCIATEDFILE_PRIMARYSUBCOMPFILE", resourceCulture); }
        }

        public static string IDS_GENERALCONTROL_ASSOCIATEDFILE_SECONDARYFILE {
            get { return ResourceManager.GetString("IDS_GENERALCONTROL_ASSOCIATEDFILE_SECONDARYFILE", resourceCulture); }
        }

        public static string IDS_GENERALCONTROL_ASSOCIATEDFILE_SECONDARYSUBCOMPFILE {
            get { return ResourceManager.GetString("IDS_GENERALCONTROL_ASSOCIATEDFILE_SECONDARYSUBCOMPFILE", resourceCulture); }
        }

        public static string IDS_GENERALCONTROL_ASSOCIATEDFILE_STANDARD {
            get { return ResourceManager.GetString("IDS_GENERALCONTROL_ASSOCIATEDFILE_STANDARD", resourceCulture); }
        }

        public static string IDS_INVALID_BOM_ORDER_MSG {
            get { return ResourceManager.GetString("IDS_INVALID_BOM_ORDER_MSG", resourceCulture); }
        }

        public static string IDS_INVALID_BOM_QTY_MSG {
            get { return ResourceManager.GetString("IDS_INVALID_BOM_QTY_MSG", resourceCulture); }
        }

        public static string IDS_INVALID_DATE {
            get { return ResourceManager.GetString("IDS_INVALID_DATE", resourceCulture); }
        }

        public static string IDS_INVALID_DATE_MESSAGE {
            get { return ResourceManager.GetString("IDS_INVALID_DATE_MESSAGE", resourceCulture); }
        }

        public static string IDS_ITEM_NUMBER_COLUMN_HEADER {
            get { return ResourceManager.GetString("IDS_ITEM_NUMBER_COLUMN_HEADER", resourceCulture); }
        }

        public static string IDS_MANAGEUINTSDIALOG_BASEUOFMID_GRIDCOLUMN_CAPTION {
            get { return ResourceManager.GetString("IDS_MANAGEUINTSDIALOG_BASEUOFMID_GRIDCOLUMN_CAPTION", resourceCulture); }
        }

        public static string IDS_MANAGEUINTSDIALOG_DELETEUNITRES_MESSAGE_INFO_2 {
            get { return ResourceManager.GetString("IDS_MANAGEUINTSDIALOG_DELETEUNITRES_MESSAGE_INFO_2", resourceCulture); }
        }

        public static string IDS_MANAGEUINTSDIALOG_DELETEUNITRES_MESSAGE_INFO_3 {
            get { return ResourceManager.GetString("IDS_MANAGEUINTSDIALOG_DELETEUNITRES_MESSAGE_INFO_3", resourceCulture); }
        }

        public static string IDS_MANAGEUINTSDIALOG_DELETEUNITRES_MESSAGE_TITLE {
            get { return ResourceManager.GetString("IDS_MANAGEUINTSDIALOG_DELETEUNITRES_MESSAGE_TITLE", resourceCulture); }
        }

        public static string IDS_MANAGEUINTSDIALOG_DELETEUNIT_MESSAGE {
            get { return ResourceManager.GetString("IDS_MANAGEUINTSDIALOG_DELETEUNIT_MESSAGE", resourceCulture); }
        }

        public static string IDS_MANAGEUINTSDIALOG_DELETEUNIT_MESSAGE_TITLE {
            get { return ResourceManager.GetString("IDS_MANAGEUINTSDIALOG_DELETEUNIT_MESSAGE_TITLE", resourceCulture); }
        }

        public static string IDS_MANAGEUINTSDIALOG_FACTOR_GRIDCOLUMN_CAPTION {
            get { return ResourceManager.GetString("IDS_MANAGEUINTSDIALOG_FACTOR_GRIDCOLUMN_CAPTION", resourceCulture); }
        }

        public static string IDS_MANAGEUNITSDIALOG_NAME_GRIDCOLUMN_CAPTION {
            get { return ResourceManager.GetString("IDS_MANAGEUNITSDIALOG_NAME_GRIDCOLUMN_CAPTION", resourceCulture); }
        }

        public static string IDS_MANAGEUNITSDIALOG_SYMBOL_GRIDCOLUMN_CAPTION {
            get { return ResourceManager.GetString("IDS_MANAGEUNITSDIALOG_SYMBOL_GRIDCOLUMN_CAPTION", resourceCulture); }
        }

        public static string IDS_MULTI_LEVEL_NAME {
            get { return ResourceManager.GetString("IDS_MULTI_LEVEL_NAME", resourceCulture); }
        }

        public static string IDS_PARTS_LIST_NAME {
            get { return ResourceManager.GetString("IDS_PARTS_LIST_NAME", resourceCulture); }
        }

        public static string IDS_SINGLE_LEVEL_NAME {
            get { return ResourceManager.GetString("IDS_SINGLE_LEVEL_NAME", resourceCulture); }
        }

        public static string InvalidBoolean {
            get { return ResourceManager.GetString("InvalidBoolean", resourceCulture); }
        }

        public static string InvalidDate {
            get { return ResourceManager.GetString("InvalidDate", resourceCulture); }
        }

        public static string InvalidNumber {
            get { return ResourceManager.GetString("InvalidNumber", resourceCulture); }
        }

        public static string InvalidNumberRange {
            get { return ResourceManager.GetString("InvalidNumberRange", resourceCulture); }
        }

        public static string SortColumnRequiredToPerformReorderError {
            get { return ResourceManager.GetString("SortColumnRequiredToPerformReorderError", resourceCulture); }
        }

        public static string cmdChangeCategoryText {
            get { return ResourceManager.GetString("cmdChangeCategoryText", resourceCulture); }
        }

        public static string cmdItemChangeRevisionText {
            get { return ResourceManager.GetString("cmdItemChangeRevisionText", resourceCulture); }
        }

        public static string unassignableComponentReason {
            get { return ResourceManager.GetString("unassignableComponentReason", resourceCulture); }
        }
    }
}
