// Stand-in for the maker's ZBCommonControls library, which no registry serves: the controls that
// the pages use, drawn plainly by the standard Windows Forms controls.

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ZBCommonControls
{
    public enum GradientStyle
    {
        Flat
    }

    public class Corners
    {
        public int TopLeft, TopRight, BottomLeft, BottomRight;
    }

    public class Style
    {
        public Color         BackColor;
        public Color         BorderColor;
        public int           BorderWidth;
        public Font          Font;
        public GradientStyle GradientStyle;
        public Color         TextColor;
    }

    public class ComboBox : System.Windows.Forms.ComboBox
    {

        private List<string> keys = new List<string>();

        public Corners Corners       { get; } = new Corners();
        public Style   StyleNormal   { get; } = new Style();
        public Style   StyleFocused  { get; } = new Style();
        public Style   StyleDisabled { get; } = new Style();
        public Style   StyleError    { get; } = new Style();

        public ComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        // Setting it to true applies the style in force again.
        public bool InvalidateStyles
        {
            get { return false; }
            set { if ( value ) ApplyStyle(); }
        }

        public string SelectedKey
        {
            get { return SelectedIndex < 0 ? null : keys[SelectedIndex]; }
        }

        public void AddItem( string text, string key )
        {
            keys.Add( key );
            Items.Add( text );
        }

        public void SelectItem( string key )
        {
            SelectedIndex = keys.IndexOf( key );
        }

        private void ApplyStyle()
        {
            Style style = !Enabled ? StyleDisabled : Focused ? StyleFocused : StyleNormal;

            BackColor = style.BackColor;
            ForeColor = style.TextColor;
            Font      = style.Font ?? Font;
        }

        protected override void OnHandleCreated( EventArgs e ) { base.OnHandleCreated( e ); ApplyStyle(); }
        protected override void OnEnter( EventArgs e )         { base.OnEnter( e ); ApplyStyle(); }
        protected override void OnLeave( EventArgs e )         { base.OnLeave( e ); ApplyStyle(); }
        protected override void OnEnabledChanged( EventArgs e ){ base.OnEnabledChanged( e ); ApplyStyle(); }

    }

    public class TextBox : System.Windows.Forms.TextBox
    {

        private ToolTip tip = new ToolTip();

        public void SetError( string message )
        {
            BackColor = Color.MistyRose;
            tip.SetToolTip( this, message );
        }

        public void ClearError()
        {
            BackColor = SystemColors.Window;
            tip.SetToolTip( this, null );
        }

    }

    public class ProgressBar : System.Windows.Forms.ProgressBar
    {

        private float percentage = 0;

        // 0 to 100; may be set from a worker thread.
        public float Percentage
        {
            get { return percentage; }
            set
            {
                percentage = value;

                if ( InvokeRequired ) BeginInvoke( new MethodInvoker( ShowPercentage ) );
                else ShowPercentage();
            }
        }

        private void ShowPercentage()
        {
            Value = (int)percentage;
        }

    }

}
