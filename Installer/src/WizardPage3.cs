/*
 * A wizard page with three code text boxes, a demo check box and an error group holding a label.
 * Texts and positions come from resources. Both constructors build the same controls, passing the
 * page type on to the base when it is given.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using Wizard;

namespace Installer
{
    public class WizardPage3 : WizardPage
    {

        public System.Windows.Forms.TextBox txtCode1;
        public System.Windows.Forms.TextBox txtCode2;
        public System.Windows.Forms.TextBox txtCode3;
        public System.Windows.Forms.CheckBox chkDemo;
        /// <summary>
        /// lblError sits inside groupError, not directly on the page, so hiding the group hides the
        /// label too.
        /// </summary>
        public System.Windows.Forms.GroupBox groupError;
        public System.Windows.Forms.Label lblError;

        private IContainer components = null;

        #region Base Object Codes

        public WizardPage3(WizardBase parent) : base(parent)
        {
            Initialize();
        }

        public WizardPage3(WizardBase parent, WizardPageType pageType) : base(parent, pageType)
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
            ComponentResourceManager pageResources = new ComponentResourceManager( typeof(WizardPage3) );

            txtCode1   = new System.Windows.Forms.TextBox();
            txtCode2   = new System.Windows.Forms.TextBox();
            txtCode3   = new System.Windows.Forms.TextBox();
            chkDemo    = new System.Windows.Forms.CheckBox();
            groupError = new System.Windows.Forms.GroupBox();
            lblError   = new System.Windows.Forms.Label();

            this.SuspendLayout();

            pageResources.ApplyResources( txtCode1, "txtCode1" );
            txtCode1.ForeColor = Color.FromArgb( 64, 64, 64 );
            txtCode1.Name      = "txtCode1";

            pageResources.ApplyResources( txtCode2, "txtCode2" );
            txtCode2.ForeColor = Color.FromArgb( 64, 64, 64 );
            txtCode2.Name      = "txtCode2";

            pageResources.ApplyResources( txtCode3, "txtCode3" );
            txtCode3.ForeColor = Color.FromArgb( 64, 64, 64 );
            txtCode3.Name      = "txtCode3";

            pageResources.ApplyResources( chkDemo, "chkDemo" );
            chkDemo.BackColor               = Color.Transparent;
            chkDemo.ForeColor               = Color.FromArgb( 64, 64, 64 );
            chkDemo.UseVisualStyleBackColor = false;
            chkDemo.Name                    = "chkDemo";

            pageResources.ApplyResources( groupError, "groupError" );
            groupError.ForeColor = Color.FromArgb( 170, 0, 0 );
            groupError.Name      = "groupError";
            groupError.Controls.Add( lblError );

            pageResources.ApplyResources( lblError, "lblError" );
            lblError.Name = "lblError";

            pageResources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( txtCode1 );
            this.Controls.Add( txtCode2 );
            this.Controls.Add( txtCode3 );
            this.Controls.Add( chkDemo );
            this.Controls.Add( groupError );
            this.Name = "WizardPage3";

            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

    }

}
