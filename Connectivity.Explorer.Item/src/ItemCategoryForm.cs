/*
 * Modal dialog in which the user picks a category of the ITEM entity class. On Load it fetches
 * that class and its categories, fills the combo box with the enabled ones sorted by name, and
 * preselects the category flagged as default. After that, the combo box's change handler keeps
 * SelectedCategory in step with the user's choice. OK and Cancel only set DialogResult and close
 * the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Connectivity.Common;
using Connectivity.Common.Windows;
using Connectivity.Explorer.Foundation;
using Connectivity.Explorer.DocumentPS.Admin;
using Connectivity.Explorer.Framework;

using Autodesk.DataManagement.Client.Framework;
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Connectivity.Explorer.Item
{
    public class ItemCategoryForm : XtraExplorerDialog
    {
		private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton m_buttonOK;
        private DevExpress.XtraEditors.SimpleButton m_buttonCancel;
        private DevExpress.XtraEditors.SimpleButton m_buttonHelp;
		private System.Windows.Forms.Label m_label;
		private Connectivity.Explorer.DocumentPS.Admin.CategoryComboBox m_categoryComboBox;

        public ItemCategoryForm()
        {
			InitializeComponent();
			Load += new System.EventHandler(ItemCategoryForm_Load);
			m_buttonOK.Click += new System.EventHandler(m_buttonOK_Click);
			m_buttonCancel.Click += new System.EventHandler(m_buttonCancel_Click);
			m_buttonHelp.Click += new System.EventHandler(m_buttonHelp_Click);
		}

		#region Event Handlers

		private void m_buttonHelp_Click(object sender, System.EventArgs e)
		{
			ShowHelp();
		}

        private void m_buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void m_buttonOK_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

		#endregion Event Handlers

		#region Functions
		
		/// <summary>
		/// Any value assigned before the form loads is overwritten by PopulateCategoryComboBox with
		/// the default-flagged category.
		/// </summary>
		public Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.EntityCategory SelectedCategory { get; set; }

		private void PopulateCategoryComboBox()
		{
			// The Id of the returned class selects which categories are fetched on the next line.
			var EntityClassItem = FoundationRequestWrapper.GetEntityClass("ITEM");
			List<Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.EntityCategory> lstCat = Connectivity.Explorer.Framework.FoundationRequestWrapper.GetAvailableCategories(EntityClassItem.Id);
			Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.EntityCategory defaultCat = null;
		   
			// Takes the first category flagged IsDefault; if none is flagged, defaultCat stays
			// null and nothing is preselected.
			foreach (Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities.EntityCategory entCategory in lstCat)
			{
				if (entCategory.IsDefault)
				{
					defaultCat = entCategory;
					break;
				}
			}

			// The enabled filter applies only to the list shown, so a default category that is
			// disabled still becomes SelectedCategory even though it is not listed.
			IEnumerable<EntityCategory> availableCategory = lstCat.OrderBy(c =>{return c.Name;}).Where(cat => cat.IsEnabled);

			m_categoryComboBox.AddClassWithChildCategories(EntityClassItem, availableCategory);
			
			// we want to initialize to the SelectedCategory so 
			// we set SelectedCategory to the vaults default category
			SelectedCategory = defaultCat;

		}

		private void ItemCategoryForm_Load(object sender, System.EventArgs e)
		{
			PopulateCategoryComboBox();
			// The handler is attached only after the box is filled, so filling it cannot run the
			// handler and overwrite SelectedCategory.
			m_categoryComboBox.SelectedIndexChanged += new System.EventHandler(m_categoryComboBox_SelectedIndexChanged);

			// SelectCategory will call OnSelectedIndexChanged which
			// resets SelectedCategory, so we reset it after.
			m_categoryComboBox.SelectCategory(SelectedCategory);
			m_categoryComboBox.DefaultCategory = SelectedCategory;

			SkinUtils.WinFormsTheme.Instance.ApplyThemeToForm(this);
		}

		/// <summary>
		/// When the box reports no category, the handler is detached, the previous SelectedCategory
		/// is selected again and the handler is reattached. This keeps the reselect from
		/// re-entering this method, and SelectedCategory keeps its last non-null value.
		/// </summary>
		private void m_categoryComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// we are only interested in setting the SelectedCategory;
			if (m_categoryComboBox.SelectedCategory == null)
			{
				// doesnt like setting the value in the event it self
				m_categoryComboBox.SelectedIndexChanged -= new System.EventHandler(m_categoryComboBox_SelectedIndexChanged);
				m_categoryComboBox.SelectCategory(SelectedCategory);
				m_categoryComboBox.SelectedIndexChanged += new System.EventHandler(m_categoryComboBox_SelectedIndexChanged);
				return;
			}

			SelectedCategory = m_categoryComboBox.SelectedCategory;
		}

		#endregion Functions

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on an explicit Dispose call, not when called
			// from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemCategoryForm));
            this.m_buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.m_buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.m_buttonHelp = new DevExpress.XtraEditors.SimpleButton();
            this.m_label = new System.Windows.Forms.Label();
            this.m_categoryComboBox = new Connectivity.Explorer.DocumentPS.Admin.ThemedCategoryComboBox();
            this.SuspendLayout();
            // 
            // m_buttonOK
            // 
            resources.ApplyResources(this.m_buttonOK, "m_buttonOK");
            this.m_buttonOK.Name = "m_buttonOK";
            this.m_helpProviderDialog.SetShowHelp(this.m_buttonOK, ((bool)(resources.GetObject("m_buttonOK.ShowHelp"))));
            // 
            // m_buttonCancel
            // 
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_helpProviderDialog.SetShowHelp(this.m_buttonCancel, ((bool)(resources.GetObject("m_buttonCancel.ShowHelp"))));
            // 
            // m_buttonHelp
            // 
            resources.ApplyResources(this.m_buttonHelp, "m_buttonHelp");
            this.m_buttonHelp.Name = "m_buttonHelp";
            this.m_helpProviderDialog.SetShowHelp(this.m_buttonHelp, ((bool)(resources.GetObject("m_buttonHelp.ShowHelp"))));
            // 
            // m_label
            // 
            resources.ApplyResources(this.m_label, "m_label");
            this.m_label.Name = "m_label";
            this.m_helpProviderDialog.SetShowHelp(this.m_label, ((bool)(resources.GetObject("m_label.ShowHelp"))));
            // 
            // m_categoryComboBox
            // 
            resources.ApplyResources(this.m_categoryComboBox, "m_categoryComboBox");
            this.m_categoryComboBox.DefaultCategory = null;
            this.m_categoryComboBox.Name = "m_categoryComboBox";
            this.m_helpProviderDialog.SetShowHelp(this.m_categoryComboBox, ((bool)(resources.GetObject("m_categoryComboBox.ShowHelp"))));
            // 
            // ItemCategoryForm
            // 
            this.AcceptButton = this.m_buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_buttonCancel;
            this.Controls.Add(this.m_categoryComboBox);
            this.Controls.Add(this.m_label);
            this.Controls.Add(this.m_buttonHelp);
            this.Controls.Add(this.m_buttonOK);
            this.Controls.Add(this.m_buttonCancel);
            this.HelpKeyword = "ID_NEWITEMSELECTCATEGORY.htm";
            this.m_helpProviderDialog.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.m_helpProviderDialog.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "ItemCategoryForm";
            this.PersistLocation = true;
            this.m_helpProviderDialog.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
