/*
 * A strip of four buttons and two labels that steps through the BOM differences of a parent BOM
 * control. The parent's setup event supplies the number of differences and a current index, which
 * is kept as a 1-based position; each button click changes that position, hands it back to the
 * parent through SetDiffIndex and then refreshes buttons and labels. The parent's message event
 * fills the type label with text the parent builds from the compare-to and base revisions. The
 * click handlers call the parent without a null check, so BomControl has to be set before any
 * button is used.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Connectivity.Application.VaultBase;
using Connectivity.Common;
using Connectivity.Explorer.Framework;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item
{
    public class BomDiffNavigator : DevExpress.XtraEditors.XtraUserControl
    {
        #region Private Members

        private DevExpress.XtraEditors.SimpleButton m_btnFirst;
        private DevExpress.XtraEditors.SimpleButton m_btnPrev;
        private DevExpress.XtraEditors.SimpleButton m_btnNext;
        private DevExpress.XtraEditors.SimpleButton m_btnLast;
        
        private DevExpress.XtraEditors.LabelControl m_lblDiffType;
        private DevExpress.XtraEditors.LabelControl m_lblDiffCount;

        private System.ComponentModel.Container components = null;

        // Handle to the parent BOM control
        private ItemRevBomControl m_parent = null;

        private ItemRevision m_baseItemRev = null;
        private ItemRevision m_compareToItemRev = null;

        /// <summary>
        /// Together these hold a position in the range 0 to m_totalDiffs, where 0 means no
        /// difference is selected yet.
        /// </summary>
        private int m_totalDiffs = 0;
        private int m_currDiff = 0;

        #endregion Private Members

        #region Construction

        public BomDiffNavigator()
        {
	        // This call is required by the Windows Form Designer.
	        InitializeComponent();
        }

        #endregion Construction

        #region Public Operations

        public ItemRevision BaseItemRevision
        {
            set { m_baseItemRev = value; }
        }

        /// <summary>
        /// A null argument clears the compare-to revision, so the result matches a plain assignment
        /// in both branches.
        /// </summary>
        public void SetCompareToItemRev( ItemRevision itemRev )
        {
            if ( itemRev == null )
            {
                m_compareToItemRev = null;
                return;
            }

            m_compareToItemRev = itemRev;
        }

        /// <summary>
        /// A null value is ignored and keeps any earlier parent. Each non-null assignment adds both
        /// handlers again, so assigning the same control twice makes every parent event run them
        /// twice.
        /// </summary>
        public ItemRevBomControl BomControl
        {
            set 
            { 
                if ( value != null )
                {
                    m_parent = value;

                    m_parent.BomNavigationSetup +=
                        new BomNavigationSetupHandler( bomControl_BomNavigationSetup );

                    m_parent.BomNavigationMessage +=
                        new BomNavigationMessageHandler( bomControl_BomNavigationMessage );
                }
            }
        }

        #endregion Public Operations

        #region Private Operations

        #region Event Handlers

        private void m_btnFirst_Click(object sender, EventArgs e)
        {
            // Positions are 1-based; 0 is the state before the first difference.
            m_currDiff = 1;

            m_parent.SetDiffIndex( m_currDiff );

            UpdateUI();
        }

        private void m_btnPrev_Click(object sender, EventArgs e)
        {
            // Nothing here clamps the position; UpdateUI disables Prev at position 1 or less only
            // at 0, and Next at the end, which keeps clicks inside 0 to m_totalDiffs.
            m_currDiff--;

            m_parent.SetDiffIndex( m_currDiff );

            UpdateUI();
        }

        private void m_btnNext_Click(object sender, EventArgs e)
        {
            m_currDiff++;

            m_parent.SetDiffIndex( m_currDiff );

            UpdateUI();
        }

        private void m_btnLast_Click(object sender, EventArgs e)
        {
            m_currDiff = m_totalDiffs;

            m_parent.SetDiffIndex( m_currDiff );

            UpdateUI();
        }

        private void bomControl_BomNavigationSetup(object sender, BomNavigationSetupArgs e)
        {
            m_totalDiffs = e.NumDiffs;
            // The parent's index is shifted by one into this control's 1-based position, so a
            // reported index of 2 becomes position 3.
            m_currDiff = e.CurrDiff + 1;

            UpdateUI();
        }

        private void bomControl_BomNavigationMessage(object sender, BomNavigationMessageArgs e)
        {
            ItemRevBomControl control;
            // Without a parent, a fresh ItemRevBomControl is created only to build the message
            // text.
            if ( m_parent != null )
                control = m_parent;
            else
                control = new ItemRevBomControl();

            if ( control != null )
                m_lblDiffType.Text = control.GetBomDiffMessage( e.State, m_compareToItemRev, m_baseItemRev, null );
            else
                m_lblDiffType.Text = string.Empty;
        }

        #endregion Event Handlers

        #region Helpers

        /// <summary>
        /// Chooses the enabled buttons from the position and always rewrites the count label. For
        /// example, with 5 differences at position 5, First and Prev are enabled, Next and Last
        /// disabled, and the label is formatted with "5" and "5". With no differences every button
        /// is disabled and the label still shows "0" and "0".
        /// </summary>
        private void UpdateUI()
        {
            if ( m_totalDiffs == 0 )
            {
                m_btnFirst.Enabled = false;
                m_btnPrev.Enabled = false;
                m_btnNext.Enabled = false;
                m_btnLast.Enabled = false;

                m_lblDiffType.Text = string.Empty;
            }
            else if ( m_currDiff == 0 )
            {
                m_btnFirst.Enabled = false;
                m_btnPrev.Enabled = false;
                m_btnNext.Enabled = true;
                m_btnLast.Enabled = true;

                // Since the previous button was disable we should move the focus to another
                // button, otherwise, keyboard right-arrow won't work to iterate through the list.
                m_btnLast.Focus();

                // Position 0 means nothing is selected, so the type label from an earlier message
                // is cleared.
                m_lblDiffType.Text = string.Empty;
            }
            else if ( m_currDiff == m_totalDiffs )
            {
                m_btnFirst.Enabled = true;
                m_btnPrev.Enabled = true;
                m_btnNext.Enabled = false;
                m_btnLast.Enabled = false;
            }
            else
            {
                m_btnFirst.Enabled = true;
                m_btnPrev.Enabled = true;
                m_btnNext.Enabled = true;
                m_btnLast.Enabled = true;
            }

            string[] msgParams = { m_currDiff.ToString(), m_totalDiffs.ToString() };
            m_lblDiffCount.Text = string.Format( Resource.IDS_BOMDIFF_NUM, msgParams );
        }

        #endregion Helpers

        #endregion Private Operations

        #region Component Designer

        /// <summary>
        /// Releases the designer's component container only on an explicit dispose, then lets the
        /// base control release the rest.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BomDiffNavigator));
            this.m_btnFirst = new DevExpress.XtraEditors.SimpleButton();
            this.m_btnPrev = new DevExpress.XtraEditors.SimpleButton();
            this.m_btnNext = new DevExpress.XtraEditors.SimpleButton();
            this.m_btnLast = new DevExpress.XtraEditors.SimpleButton();
            this.m_lblDiffCount = new DevExpress.XtraEditors.LabelControl();
            this.m_lblDiffType = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // m_btnFirst
            // 
            resources.ApplyResources(this.m_btnFirst, "m_btnFirst");
            this.m_btnFirst.Name = "m_btnFirst";
            this.m_btnFirst.Click += new System.EventHandler(this.m_btnFirst_Click);
            // 
            // m_btnPrev
            // 
            resources.ApplyResources(this.m_btnPrev, "m_btnPrev");
            this.m_btnPrev.Name = "m_btnPrev";
            this.m_btnPrev.Click += new System.EventHandler(this.m_btnPrev_Click);
            // 
            // m_btnNext
            // 
            resources.ApplyResources(this.m_btnNext, "m_btnNext");
            this.m_btnNext.Name = "m_btnNext";
            this.m_btnNext.Click += new System.EventHandler(this.m_btnNext_Click);
            // 
            // m_btnLast
            // 
            resources.ApplyResources(this.m_btnLast, "m_btnLast");
            this.m_btnLast.Name = "m_btnLast";
            this.m_btnLast.Click += new System.EventHandler(this.m_btnLast_Click);
            // 
            // m_lblDiffCount
            // 
            this.m_lblDiffCount.Appearance.Options.UseTextOptions = true;
            this.m_lblDiffCount.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.m_lblDiffCount, "m_lblDiffCount");
            this.m_lblDiffCount.Name = "m_lblDiffCount";
            // 
            // m_lblDiffType
            // 
            resources.ApplyResources(this.m_lblDiffType, "m_lblDiffType");
            this.m_lblDiffType.Name = "m_lblDiffType";
            // 
            // BomDiffNavigator
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_lblDiffType);
            this.Controls.Add(this.m_lblDiffCount);
            this.Controls.Add(this.m_btnLast);
            this.Controls.Add(this.m_btnNext);
            this.Controls.Add(this.m_btnPrev);
            this.Controls.Add(this.m_btnFirst);
            this.Name = "BomDiffNavigator";
            this.Load += new System.EventHandler(this.BomDiffNavigator_Load);
            this.ResumeLayout(false);

        }

        private void BomDiffNavigator_Load(object sender, EventArgs e)
        {
            // In design mode the images and label adjustment are skipped, leaving the designer
            // layout as is.
            if ( CommonApp.DesignMode )
                return;

            m_btnFirst.Image = VaultImages.GetImage( VaultImages.ImageIds16.MoveFirstIcon );
            m_btnPrev.Image  = VaultImages.GetImage( VaultImages.ImageIds16.MovePreviousIcon );
            m_btnNext.Image  = VaultImages.GetImage( VaultImages.ImageIds16.MoveNextIcon );
            m_btnLast.Image  = VaultImages.GetImage( VaultImages.ImageIds16.MoveLastIcon );

            // Adjust DifType Location slightly so text is centered vertically on button
            // This removes the otherwise default padding between the text and bottom of the
            //      label to where it aligns more toward the top.
            m_lblDiffType.Location = new System.Drawing.Point
            (
                m_lblDiffType.Location.X,
                m_lblDiffCount.Location.Y
            );
        }

        #endregion Component Designer

    }
}
