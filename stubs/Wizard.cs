// Stand-in for the maker's Wizard library, which no registry serves: a plain form that shows
// one page at a time under a header, with Back, Next and Cancel.

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Wizard
{
    public enum WizardPageType
    {
        Normal,
        Begin,
        Action,
        End
    }

    public class WizardBase : Form
    {

        internal List<WizardPage> pages = new List<WizardPage>();

        private Stack<WizardPage> history = new Stack<WizardPage>();
        private WizardPage        current = null;

        private Label  lblTitle       = new Label();
        private Label  lblDescription = new Label();
        private Panel  pnlPage        = new Panel();
        private Panel  pnlButtons     = new Panel();
        private Button btnBack        = new Button();
        private Button btnNext        = new Button();
        private Button btnCancel      = new Button();

        public WizardBase()
        {
            lblTitle.Dock      = DockStyle.Top;
            lblTitle.Height    = 20;
            lblTitle.Font      = new Font( Font, FontStyle.Bold );
            lblTitle.BackColor = Color.White;

            lblDescription.Dock      = DockStyle.Top;
            lblDescription.Height    = 56;
            lblDescription.BackColor = Color.White;

            pnlPage.Dock      = DockStyle.Fill;
            pnlButtons.Dock   = DockStyle.Bottom;
            pnlButtons.Height = 34;

            AddButton( btnBack, "btnBack", "< Back", btnBack_Click );
            AddButton( btnNext, "btnNext", "Next >", btnNext_Click );
            AddButton( btnCancel, "btnCancel", "Cancel", btnCancel_Click );

            this.Controls.Add( pnlPage );
            this.Controls.Add( lblDescription );
            this.Controls.Add( lblTitle );
            this.Controls.Add( pnlButtons );
        }

        public void Start()
        {
            MovePage( pages.Find( page => page.PageType == WizardPageType.Begin ) );
        }

        public void MovePage( WizardPage page )
        {
            if ( InvokeRequired )
            {
                Invoke( new Action<WizardPage>( MovePage ), page );
                return;
            }

            if ( current != null ) history.Push( current );

            current    = page;
            page.State = false;
            page.Dock  = DockStyle.Fill;

            pnlPage.Controls.Clear();
            pnlPage.Controls.Add( page );

            btnBack.Enabled = history.Count > 0 && page.PageType != WizardPageType.Begin && page.PageType != WizardPageType.End;
            btnNext.Text    = page.PageType == WizardPageType.End ? "Finish" : "Next >";

            ShowText( page );
            page.OnDoAction();
        }

        internal void ShowText( WizardPage page )
        {
            if ( page == current )
            {
                lblTitle.Text       = page.TextTitle;
                lblDescription.Text = page.TextDescription;
            }
        }

        private void AddButton( Button button, string name, string text, EventHandler click )
        {
            button.Name   = name;
            button.Text   = text;
            button.Width  = 75;
            button.Dock   = DockStyle.Right;
            button.Click += click;
            pnlButtons.Controls.Add( button );
        }

        private void btnBack_Click( object sender, EventArgs e )
        {
            current = null;
            MovePage( history.Pop() );
        }

        private void btnNext_Click( object sender, EventArgs e )
        {
            WizardPage page = current;

            if ( page.PageType == WizardPageType.End )
            {
                page.OnDoClose();
                Close();
                return;
            }

            page.OnDoNext();

            if ( current == page && page.next != null && ( page.PageType != WizardPageType.Action || page.State ) )
            {
                MovePage( page.next );
            }
        }

        private void btnCancel_Click( object sender, EventArgs e )
        {
            Close();
        }

    }

    public class WizardPage : UserControl
    {

        internal WizardPage next = null;

        private WizardBase wizard          = null;
        private string     textTitle       = "";
        private string     textDescription = "";

        public event EventHandler DoAction;
        public event EventHandler DoNext;
        public event EventHandler DoClose;

        public WizardPage( WizardBase parent ) : this( parent, WizardPageType.Normal )
        {
        }

        public WizardPage( WizardBase parent, WizardPageType pageType )
        {
            wizard   = parent;
            PageType = pageType;

            wizard.pages.Add( this );
        }

        public WizardPageType PageType { get; private set; }

        public bool State { get; set; }

        public string TextTitle
        {
            get { return textTitle; }
            set { textTitle = value; wizard.ShowText( this ); }
        }

        public string TextDescription
        {
            get { return textDescription; }
            set { textDescription = value; wizard.ShowText( this ); }
        }

        public void AddNext( WizardPage page )
        {
            next = page;
        }

        internal void OnDoAction() { DoAction?.Invoke( this, EventArgs.Empty ); }
        internal void OnDoNext()   { DoNext?.Invoke( this, EventArgs.Empty ); }
        internal void OnDoClose()  { DoClose?.Invoke( this, EventArgs.Empty ); }

    }

}
