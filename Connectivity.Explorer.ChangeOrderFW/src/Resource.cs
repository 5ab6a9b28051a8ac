/*
 * Holds the change-order extension's user-interface text as fixed English strings. Each property
 * returns the same literal on every read. The strings containing {0} are format strings that need
 * one argument.
 */
namespace Connectivity.Explorer.ChangeOrderFW
{
    /// <summary>The change-order extension's user-interface strings.</summary>
    internal static class Resource
    {
        /// <summary>
        /// This is the name of the change-order workflow's page in global administration, as the
        /// property name gives it.
        /// </summary>
        internal static string ChangeOrderGlobalAdminPageName => "Change Order Workflow";
        /// <summary>
        /// This is a format string: its one argument is inserted inside the quotes, where the
        /// message names the report template.
        /// </summary>
        internal static string ECOReportUnableLoadTemplate => "Unable to load the report template \"{0}\".";
        internal static string ECOReportUnableLoadTemplateTitle => "Print Change Order Summary";
        internal static string GenerateCONumberCancelButtonText => "Cancel";
        internal static string GenerateCONumberDialogTitle => "Change Order Number";
        internal static string IDS_ADD_COMMENT_TEXT => "Add Comment";
        internal static string IDS_AUTHENTICATION_TITLE => "Sign In";
        internal static string IDS_CANCELCO_WARNINGDLG_CAPTION => "Cancel Change Order";
        /// <summary>
        /// This is a format string: {0} is placed after "Change order", and the message warns that
        /// the cancellation cannot be undone.
        /// </summary>
        internal static string IDS_CANCELCO_WARNINGDLG_MESSAGE => "Change order {0} will be cancelled. This cannot be undone. Continue?";
        internal static string IDS_CHANGEORDERADMINTAB_TITLE => "Change Order";
        internal static string IDS_CHANGE_ORDERS_TYPE_NAME => "Change Orders";
        internal static string IDS_COROUTINGCONTROL_ROUTINGMEMBERGRIDVIEW_ROLECOLUMNHEAD => "Roles";
        internal static string IDS_COROUTINGCONTROL_ROUTINGMEMBERGRIDVIEW_USERCOLUMNHEADER => "User";
        internal static string IDS_CO_ATTACH_FILE_ERROR => "Attached file error";
        internal static string IDS_CO_ATTACH_FILE_ERROR_FILE_NOT_AVAILABLE => "A file attached to the change order is not available.";
        internal static string IDS_EDIT_PROPERTY_NO_CHANGES => "No properties were changed.";
        internal static string IDS_EDIT_PROPERTY_SUCCESSFULLY => "The property was changed.";
        /// <summary>
        /// This is the display text "Open", kept in the property named for the open state.
        /// </summary>
        internal static string IDS_OPEN_STATE => "Open";
        internal static string IDS_PRINT_ASSOCIATED_ITEMS => "Associated Items";
        internal static string IDS_PRINT_ATTACHED_FILES => "Attached Files";
        internal static string IDS_PRINT_COMMENTS => "Comments";
        internal static string IDS_PRINT_CO_NUMBER => "Number";
        internal static string IDS_PRINT_CO_TITLE => "Title";
        internal static string IDS_PRINT_DATE_SUBMITTED => "Date Submitted";
        internal static string IDS_PRINT_DETAILED_DESCRIPTION => "Detailed Description";
        internal static string IDS_PRINT_DUE_DATE => "Due Date";
        internal static string IDS_PRINT_ECO_PROPERTIES => "Change Order Properties";
        internal static string IDS_PRINT_PROPERTIES => "Properties";
        internal static string IDS_PRINT_ROUTING_PARTICIPANTS => "Routing Participants";
        internal static string IDS_PRINT_STATE => "State";
        internal static string IDS_PRINT_SUBMITTED_BY => "Submitted By";
        internal static string IDS_TO_COMMENT => "to";
        /// <summary>
        /// This is a format string with one argument, the change order named in the worklist
        /// notice. The next string follows the same pattern for a state change.
        /// </summary>
        internal static string IDS_WORKLIST_ITEM_ADDED_MESSAGE => "Change order {0} was added to your worklist.";
        internal static string IDS_WORKLIST_ITEM_CHANGED_MESSAGE => "Change order {0} in your worklist changed state.";
        internal static string PrintCO_AssociatedFilesTitle => "Associated Files";
        /// <summary>
        /// The trailing ellipsis follows the menu convention that a further dialog comes next.
        /// </summary>
        internal static string editPropertiesAddChangeOrderMenuText => "Add Change Order...";
        internal static string viewFileAssociatedItems => "Click to view the associated item.";
    }
}
