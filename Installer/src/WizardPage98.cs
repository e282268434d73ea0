/*
 * A wizard page with no controls of its own; only its text and layout from resources are applied.
 * Both constructors run Initialize, and the second also passes a page type to the base.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using Wizard;

namespace Installer
{
    public class WizardPage98 : WizardPage
    {


        private IContainer components = null;

        #region Base Object Codes

        public WizardPage98(WizardBase parent) : base(parent)
        {
            Initialize();
        }

        public WizardPage98(WizardBase parent, WizardPageType pageType) : base(parent, pageType)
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
            ComponentResourceManager pageResources = new ComponentResourceManager( typeof(WizardPage98) );

            this.SuspendLayout();

            pageResources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizardPage98";

            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

    }

}
