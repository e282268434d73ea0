/*
 * Defines a wizard page with one checkbox that decides whether the installer looks for updated
 * packages online. The main form reads chkUpdate while it installs.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using Wizard;
using Licences;

namespace Installer
{
    public class WizardPage1 : WizardPage
    {

        /// <summary>
        /// Public so that the installation worker can read its Checked state before deciding
        /// whether to query for updates.
        /// </summary>
        public System.Windows.Forms.CheckBox chkUpdate;

        private IContainer components = null;

        #region Base Object Codes

        public WizardPage1(WizardBase parent) : base(parent)
        {
            Initialize();
        }

        public WizardPage1(WizardBase parent, WizardPageType pageType) : base(parent, pageType)
        {
            Initialize();
        }

        #endregion

        public void Initialize()
        {
            InitializeComponent();
        }

        #region Designer

        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Resource values are applied first, so the colours, name and style set right after them
        /// take precedence over anything the resource file supplies.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager pageResources = new ComponentResourceManager( typeof(WizardPage1) );

            chkUpdate = new System.Windows.Forms.CheckBox();

            this.SuspendLayout();

            pageResources.ApplyResources( chkUpdate, "chkUpdate" );
            chkUpdate.BackColor               = Color.Transparent;
            chkUpdate.ForeColor               = Color.FromArgb( 64, 64, 64 );
            chkUpdate.Name                    = "chkUpdate";
            chkUpdate.UseVisualStyleBackColor = false;

            pageResources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( chkUpdate );
            this.Name = "WizardPage1";
            this.Controls.SetChildIndex( chkUpdate, 0 );

            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

    }

}
