/*
 * A final wizard page with three shortcut check boxes. Programs and Desktop start checked and
 * QuickLaunch starts unchecked. Layout and texts come from resources, and the boxes are public so
 * code outside the page can read the choices.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using Wizard;

namespace Installer
{
    public class WizardPage99 : WizardPage
    {

        public System.Windows.Forms.CheckBox chkPrograms;
        public System.Windows.Forms.CheckBox chkDesktop;
        public System.Windows.Forms.CheckBox chkQuickLaunch;

        private IContainer components = null;

        #region Base Object Codes

        public WizardPage99(WizardBase parent) : base(parent)
        {
            Initialize();
        }

        public WizardPage99(WizardBase parent, WizardPageType pageType) : base(parent, pageType)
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

        private void InitializeComponent()
        {
            ComponentResourceManager pageResources = new ComponentResourceManager( typeof(WizardPage99) );

            chkPrograms    = new System.Windows.Forms.CheckBox();
            chkDesktop     = new System.Windows.Forms.CheckBox();
            chkQuickLaunch = new System.Windows.Forms.CheckBox();

            this.SuspendLayout();

            pageResources.ApplyResources( chkPrograms, "chkPrograms" );
            chkPrograms.BackColor               = Color.Transparent;
            chkPrograms.ForeColor               = Color.FromArgb( 64, 64, 64 );
            chkPrograms.UseVisualStyleBackColor = false;
            chkPrograms.Checked                 = true;
            chkPrograms.Name                    = "chkPrograms";

            pageResources.ApplyResources( chkDesktop, "chkDesktop" );
            chkDesktop.BackColor               = Color.Transparent;
            chkDesktop.ForeColor               = Color.FromArgb( 64, 64, 64 );
            chkDesktop.UseVisualStyleBackColor = false;
            chkDesktop.Checked                 = true;
            chkDesktop.Name                    = "chkDesktop";

            pageResources.ApplyResources( chkQuickLaunch, "chkQuickLaunch" );
            chkQuickLaunch.BackColor               = Color.Transparent;
            chkQuickLaunch.ForeColor               = Color.FromArgb( 64, 64, 64 );
            chkQuickLaunch.UseVisualStyleBackColor = false;
            chkQuickLaunch.Name                    = "chkQuickLaunch";

            pageResources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( chkPrograms );
            this.Controls.Add( chkDesktop );
            this.Controls.Add( chkQuickLaunch );
            this.Name = "WizardPage99";

            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

    }

}
