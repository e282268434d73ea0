/*
 * A wizard page for choosing the installer language. On Load it fills the combo box from
 * Languages.List and preselects the current language, falling back to "en". Each selection change
 * writes the chosen code back to Languages.Current.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;

using Wizard;
using SetupUtils;

namespace Installer
{
    public class WizardPage0 : WizardPage
    {

        public ZBCommonControls.ComboBox cmbLanguage;

        private IContainer components = null;

        #region Base Object Codes

        public WizardPage0(WizardBase parent) : base(parent)
        {
            Initialize();
        }

        public WizardPage0(WizardBase parent, WizardPageType pageType) : base(parent, pageType)
        {
            Initialize();
        }

        #endregion

        public void Initialize()
        {
            InitializeComponent();
        }

        private void cmbLanguage_SelectedIndexChanged( object sender, EventArgs e )
        {
            // SelectedKey is the language code passed to AddItem in WizardPage0_Load, not the
            // display name.
            Languages.Current = cmbLanguage.SelectedKey;
        }

        private void WizardPage0_Load( object sender, EventArgs e )
        {
            string currentLanguage = Languages.Current;
            bool   correctLanguage = false;

            foreach(Language l in Languages.List )
            {
                cmbLanguage.AddItem( l.Name, l.Code );

                // Checks whether the stored language is one the list offers.
                if ( l.Code == currentLanguage ) correctLanguage = true;
            }

            if ( !correctLanguage )
            {
                // An unknown stored code, such as "xx", becomes "en", so the combo box never opens
                // with nothing selected.
                currentLanguage = "en";
            }
                
            cmbLanguage.SelectItem( currentLanguage );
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
            ComponentResourceManager pageResources = new ComponentResourceManager( typeof(WizardPage0) );

            cmbLanguage = new ZBCommonControls.ComboBox();

            this.SuspendLayout();

            pageResources.ApplyResources( cmbLanguage, "cmbLanguage" );
            cmbLanguage.Corners.BottomLeft  = 3;
            cmbLanguage.Corners.BottomRight = 3;
            cmbLanguage.Corners.TopLeft     = 3;
            cmbLanguage.Corners.TopRight    = 3;
            cmbLanguage.DroppedDown         = false;
            cmbLanguage.InvalidateStyles    = false;
            cmbLanguage.MaxDropDownItems    = 8;
            cmbLanguage.Name                = "cmbLanguage";
            cmbLanguage.SelectedIndex       = -1;
            cmbLanguage.SelectedItem        = null;

            cmbLanguage.StyleDisabled.BackColor     = Color.White;
            cmbLanguage.StyleDisabled.BorderColor   = Color.FromArgb( 180, 180, 180 );
            cmbLanguage.StyleDisabled.BorderWidth   = 2;
            cmbLanguage.StyleDisabled.Font          = new Font( "Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            cmbLanguage.StyleDisabled.GradientStyle = ZBCommonControls.GradientStyle.Flat;
            cmbLanguage.StyleDisabled.TextColor     = Color.FromArgb( 180, 180, 180 );

            cmbLanguage.StyleError.BackColor     = Color.White;
            cmbLanguage.StyleError.BorderColor   = Color.FromArgb( 170, 0, 0 );
            cmbLanguage.StyleError.BorderWidth   = 2;
            cmbLanguage.StyleError.Font          = new Font( "Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            cmbLanguage.StyleError.GradientStyle = ZBCommonControls.GradientStyle.Flat;
            cmbLanguage.StyleError.TextColor     = Color.FromArgb( 120, 0, 0 );

            cmbLanguage.StyleFocused.BackColor     = Color.White;
            cmbLanguage.StyleFocused.BorderColor   = Color.FromArgb( 121, 188, 40 );
            cmbLanguage.StyleFocused.BorderWidth   = 2;
            cmbLanguage.StyleFocused.Font          = new Font( "Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            cmbLanguage.StyleFocused.GradientStyle = ZBCommonControls.GradientStyle.Flat;
            cmbLanguage.StyleFocused.TextColor     = Color.FromArgb( 69, 106, 21 );

            cmbLanguage.StyleNormal.BackColor     = Color.White;
            cmbLanguage.StyleNormal.BorderColor   = Color.FromArgb( 120, 120, 120 );
            cmbLanguage.StyleNormal.BorderWidth   = 2;
            cmbLanguage.StyleNormal.Font          = new Font( "Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0 );
            cmbLanguage.StyleNormal.GradientStyle = ZBCommonControls.GradientStyle.Flat;
            cmbLanguage.StyleNormal.TextColor     = Color.FromArgb( 120, 120, 120 );

            cmbLanguage.SelectedIndexChanged += cmbLanguage_SelectedIndexChanged;

            pageResources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( cmbLanguage );
            this.Name  = "WizardPage0";
            this.Load += WizardPage0_Load;
            this.Controls.SetChildIndex( cmbLanguage, 0 );

            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

    }

}
