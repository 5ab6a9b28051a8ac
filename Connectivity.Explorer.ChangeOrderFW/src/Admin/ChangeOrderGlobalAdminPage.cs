/*
 * Builds a customization tab that holds a routing definition control and a change order workflow
 * definition control, both laid out from the page's resources. Initialization passes the same
 * rights to each control in turn and stops at the first refusal. Validation always passes, and the
 * page's label and help keyword are fixed.
 */
using Connectivity.Explorer.Admin;
using Connectivity.Explorer.ChangeOrderFW.Admin.Controls;
using System.Windows.Forms;
using System.ComponentModel;

namespace Connectivity.Explorer.ChangeOrderFW.Admin
{
    public class ChangeOrderGlobalAdminPage : AdminTab, IAdminInitializer
    {
        private IContainer components = null;
        private RoutingDefinitionControl routingDefinitionControl;
        private ChangeOrderWorkflowDefinitionControl changeOrderWorkflowDefinitionControl;

        #region Constructor

        public ChangeOrderGlobalAdminPage()
        {
            InitializeComponent();
        }

        #endregion

        #region IAdminInitializer

        /// <summary>
        /// Routing goes first: when it returns false, the workflow control is never initialized and
        /// the page reports failure.
        /// </summary>
        public bool Initialize(AdminToolRightsTypeEnum rightsType)
        {
            if (!this.routingDefinitionControl.Initialize(rightsType))
            {
                return false;
            }

            if (!changeOrderWorkflowDefinitionControl.Initialize(rightsType))
            {
                return false;
            }


            return true;
        }

        #endregion

        #region AdminTab Members


        public override string Label
        {
            get
            {
                return Resource.ChangeOrderGlobalAdminPageName;
            }
        }

        public override string HelpKeyword
        {
            get
            {
                return "ID_CHANGEORDERGLOBAL.htm";
            }
        }

        /// <summary>
        /// Accepts the page whatever messagesOn is, so this tab adds no checks or messages.
        /// </summary>
        public override bool Valid(bool messagesOn)
        {
            return true;
        }


        public override AdminToolRightsTypeEnum AdminTabType
        {
            get
            {
                return AdminToolRightsTypeEnum.ARTE_CUSTOMIZATION;
            }
        }

        #endregion

        /// <summary>
        /// Disposes the designer container only on an explicit dispose; the base class then
        /// releases the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeOrderGlobalAdminPage));
            this.changeOrderWorkflowDefinitionControl = new ChangeOrderWorkflowDefinitionControl();
            this.routingDefinitionControl = new Connectivity.Explorer.ChangeOrderFW.Admin.RoutingDefinitionControl();
            this.SuspendLayout();
            // 
            // changeOrderWorkflowDefinitionControl
            // 
            resources.ApplyResources(this.changeOrderWorkflowDefinitionControl, "changeOrderWorkflowDefinitionControl");
            this.changeOrderWorkflowDefinitionControl.Name = "changeOrderWorkflowDefinitionControl";
            // 
            // routingDefinitionControl
            // 
            resources.ApplyResources(this.routingDefinitionControl, "routingDefinitionControl");
            this.routingDefinitionControl.Name = "routingDefinitionControl";
            // 
            // ChangeOrderGlobalAdminPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.changeOrderWorkflowDefinitionControl);
            this.Controls.Add(this.routingDefinitionControl);
            this.Name = "ChangeOrderGlobalAdminPage";
            this.ResumeLayout(false);

        }
    }
}
