/*
 * A progress wizard page with a progress bar, a status label and a BackgroundWorker. ProgressText
 * lets work running on the worker's thread update the label. It does this by marshalling the call
 * onto the UI thread.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using Wizard;

namespace Installer
{
    public class WizardPage5 : WizardPage
    {

        public ZBCommonControls.ProgressBar progress;
        public System.Windows.Forms.Label lblProgress;
        /// <summary>
        /// Public, so code outside the page can attach work to it and run it.
        /// </summary>
        public BackgroundWorker bw;

        private IContainer components = null;

        #region Base Object Codes

        public WizardPage5(WizardBase parent) : base(parent)
        {
            Initialize();
        }

        public WizardPage5(WizardBase parent, WizardPageType pageType) : base(parent, pageType)
        {
            Initialize();
        }

        #endregion

        public void Initialize()
        {
            InitializeComponent();
        }

        // Shows the step under the bar; may be called from bw.
        public void ProgressText( string text )
        {
            // When called off the UI thread, Invoke reruns this method on the UI thread and blocks
            // until the label is set. On the second pass InvokeRequired is false, so the label is
            // only ever touched from the UI thread.
            if ( InvokeRequired )
            {
                Invoke( new Action<string>( ProgressText ), text );
                return;
            }

            lblProgress.Text = text;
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
            ComponentResourceManager pageResources = new ComponentResourceManager( typeof(WizardPage5) );

            progress    = new ZBCommonControls.ProgressBar();
            lblProgress = new System.Windows.Forms.Label();
            bw          = new BackgroundWorker();

            this.SuspendLayout();

            pageResources.ApplyResources( progress, "progress" );
            progress.Enabled = false;
            progress.Name    = "progress";

            pageResources.ApplyResources( lblProgress, "lblProgress" );
            lblProgress.ForeColor = Color.FromArgb( 64, 64, 64 );
            lblProgress.Name      = "lblProgress";

            pageResources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( progress );
            this.Controls.Add( lblProgress );
            this.Name = "WizardPage5";

            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

    }

}
