/*
 * A wizard page showing a serial number and an installation code in read-only boxes next to an
 * editable activation code box. Layout comes from resources. Both constructors build the controls
 * through Initialize.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using Wizard;

namespace Installer
{
    public class WizardPage4 : WizardPage
    {

        /// <summary>
        /// The two ReadOnly boxes can only be filled from code, since the user cannot edit them.
        /// </summary>
        public System.Windows.Forms.TextBox txtSerialNumber;
        public System.Windows.Forms.TextBox txtInstallationCode;
        public ZBCommonControls.TextBox txtActivationCode;

        private IContainer components = null;

        #region Base Object Codes

        public WizardPage4(WizardBase parent) : base(parent)
        {
            Initialize();
        }

        public WizardPage4(WizardBase parent, WizardPageType pageType) : base(parent, pageType)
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
            ComponentResourceManager pageResources = new ComponentResourceManager( typeof(WizardPage4) );

            txtSerialNumber     = new System.Windows.Forms.TextBox();
            txtInstallationCode = new System.Windows.Forms.TextBox();
            txtActivationCode   = new ZBCommonControls.TextBox();

            this.SuspendLayout();

            pageResources.ApplyResources( txtSerialNumber, "txtSerialNumber" );
            txtSerialNumber.ForeColor = Color.FromArgb( 64, 64, 64 );
            txtSerialNumber.ReadOnly  = true;
            txtSerialNumber.Name      = "txtSerialNumber";

            pageResources.ApplyResources( txtInstallationCode, "txtInstallationCode" );
            txtInstallationCode.ForeColor = Color.FromArgb( 64, 64, 64 );
            txtInstallationCode.ReadOnly  = true;
            txtInstallationCode.Name      = "txtInstallationCode";

            pageResources.ApplyResources( txtActivationCode, "txtActivationCode" );
            txtActivationCode.ForeColor = Color.FromArgb( 64, 64, 64 );
            txtActivationCode.Name      = "txtActivationCode";

            pageResources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( txtSerialNumber );
            this.Controls.Add( txtInstallationCode );
            this.Controls.Add( txtActivationCode );
            this.Name = "WizardPage4";

            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

    }

}
