/*
 * A wizard page holding one text box, txtPath. The page's text and layout come from its resources.
 * Both constructors build the controls through Initialize, and only the page type passed to the
 * base differs.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using Wizard;

namespace Installer
{
    public class WizardPage2 : WizardPage
    {

        /// <summary>
        /// Public, so code outside the page can read or preset the path.
        /// </summary>
        public System.Windows.Forms.TextBox txtPath;

        private IContainer components = null;

        #region Base Object Codes

        public WizardPage2(WizardBase parent) : base(parent)
        {
            Initialize();
        }

        public WizardPage2(WizardBase parent, WizardPageType pageType) : base(parent, pageType)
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
            ComponentResourceManager pageResources = new ComponentResourceManager( typeof(WizardPage2) );

            txtPath = new System.Windows.Forms.TextBox();

            this.SuspendLayout();

            pageResources.ApplyResources( txtPath, "txtPath" );
            txtPath.ForeColor = Color.FromArgb( 64, 64, 64 );
            txtPath.Name      = "txtPath";

            pageResources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( txtPath );
            this.Name = "WizardPage2";

            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

    }

}
