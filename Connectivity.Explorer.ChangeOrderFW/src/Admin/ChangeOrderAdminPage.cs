/*
 * Builds a configuration tab that holds four child controls, each placed and sized from the page's
 * resources. When the tool initializes the tab, its rights go only to the markup folder control.
 * The label and help keyword are fixed, and validation is left to the base tab.
 */
using Connectivity.Explorer.Framework;
using System.Windows.Forms;
using Connectivity.Explorer.Admin;
using System.Drawing;
using System.ComponentModel;

namespace Connectivity.Explorer.ChangeOrderFW.Admin
{
    public class ChangeOrderAdminPage : AdminTab, IAdminInitializer
    {
        private IContainer components = null;

        ChangeOrderOptionsControl m_changeOrderOptionsControl;
        COEnablementControl m_coEnablementControl;
        ChangeOrderPropertiesControl m_propertiesControl;
        ChangeOrderMarkupFolderControl m_changeOrderMarkupFolderControl;

        public ChangeOrderAdminPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false at once when the markup folder control refuses the given rights; the other
        /// three child controls receive no rights here.
        /// </summary>
        public bool Initialize(AdminToolRightsTypeEnum rights)
        {
            if (!m_changeOrderMarkupFolderControl.Initialize(rights))
            {
                return false;
            }

            return true;
        }

        public override string Label
        {
            get { return Resource.IDS_CHANGEORDERADMINTAB_TITLE; }
        }

        public override string HelpKeyword
        {
            get { return "ID_changeOrderAdminPage.htm"; }
        }

        public override bool Valid(bool messagesOn)
        {
            return base.Valid(messagesOn);
        }

        public override AdminToolRightsTypeEnum AdminTabType
        {
            // Ties this tab to configuration rights, unlike the customization rights used by the
            // global page.
            get { return AdminToolRightsTypeEnum.ARTE_CONFIGURATION; }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeOrderAdminPage));
            this.m_coEnablementControl = new COEnablementControl();
            this.m_changeOrderOptionsControl = new ChangeOrderOptionsControl();
            this.m_propertiesControl = new ChangeOrderPropertiesControl();
            this.m_changeOrderMarkupFolderControl = new ChangeOrderMarkupFolderControl();
            this.SuspendLayout();
            // 
            // m_coEnablementControl
            // 
            resources.ApplyResources(this.m_coEnablementControl, "m_coEnablementControl");
            this.m_coEnablementControl.Name = "m_coEnablementControl";
            // 
            // m_changeOrderOptionsControl
            // 
            resources.ApplyResources(this.m_changeOrderOptionsControl, "m_changeOrderOptionsControl");
            this.m_changeOrderOptionsControl.Name = "m_changeOrderOptionsControl";
            // 
            // m_propertiesControl
            // 
            resources.ApplyResources(this.m_propertiesControl, "m_propertiesControl");
            this.m_propertiesControl.Name = "m_propertiesControl";
            // 
            // m_changeOrderMarkupFolderControl
            // 
            resources.ApplyResources(this.m_changeOrderMarkupFolderControl, "m_changeOrderMarkupFolderControl");
            this.m_changeOrderMarkupFolderControl.Name = "m_changeOrderMarkupFolderControl";
            // 
            // ChangeOrderAdminPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_changeOrderMarkupFolderControl);
            this.Controls.Add(this.m_propertiesControl);
            this.Controls.Add(this.m_coEnablementControl);
            this.Controls.Add(this.m_changeOrderOptionsControl);
            this.Name = "ChangeOrderAdminPage";
            this.ResumeLayout(false);

        }

    }
}
