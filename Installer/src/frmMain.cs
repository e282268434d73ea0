/*
 * Drives the installer wizard. The constructor builds the pages, links them with AddNext (0 → 1 →
 * 2 → 3 → 5 → 99) and attaches handlers that fill pages on entry (DoAction) and validate or store
 * input on leaving (DoNext). Page 4 (offline activation) and page 98 (failure) are never linked as
 * a next page; they are reached only through MovePage. Installation runs on page 5's
 * BackgroundWorker. It copies the embedded cab packages to a temp folder, optionally replaces them
 * with downloads, and places and registers libraries in the system folder. It then extracts the
 * application, writes settings, creates services, installs the licence and writes registry data.
 * The application descriptor, the licence and page 3's serial boxes are state shared by all of
 * these steps.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;

using Wizard;
using Licences;
using SetupUtils;

namespace Installer
{
    public class frmMain : WizardBase
    {

        /// <summary>
        /// Set in InitializeApplication. Its Name, paths, Id and CabName feed titles, install
        /// locations, resource lookups, shortcuts and registry entries.
        /// </summary>
        public App application = null;

        /// <summary>
        /// Created lazily by ResourceString because its base name depends on application.CabName,
        /// which is only known after InitializeApplication.
        /// </summary>
        private ResourceManager resources = null;
        /// <summary>
        /// Built from application in the constructor. It is checked on page 3 and installed near
        /// the end of the worker.
        /// </summary>
        private Licence        licence    = null;

        private WizardPage0 page0  = null;
        private WizardPage1 page1  = null;
        private WizardPage2 page2  = null;
        private WizardPage3 page3  = null;
        private WizardPage4 page4  = null;
        private WizardPage5 page5  = null;
        private WizardPage98 page98 = null;
        private WizardPage99 page99 = null;

        private IContainer components = null;

        #region Base Object Codes

        public frmMain()
        {

            // InitializeApplication must run before the title, the licence and the path box use
            // application.
            InitializeComponent();
            InitializeApplication();

            this.Text = string.Format( Resources.Texts.title, application.Name );

            page0  = new WizardPage0( this, WizardPageType.Begin );
            page1  = new WizardPage1( this );
            page2  = new WizardPage2( this );
            page3  = new WizardPage3( this, WizardPageType.Action );
            page4  = new WizardPage4( this, WizardPageType.Action );
            page5  = new WizardPage5( this );
            page98 = new WizardPage98( this, WizardPageType.End );
            page99 = new WizardPage99( this, WizardPageType.End );

            licence = new Licence( application );

            // Prefills the path box with the default location. page2_next writes any edit back to
            // application.FullPath.
            page2.txtPath.Text = application.FullPath;

            page0.AddNext( page1 );
            page1.AddNext( page2 );
            page2.AddNext( page3 );
            // Page 3 normally skips straight to page 5. Page 4 is entered only when page3_next
            // calls MovePage for offline activation.
            page3.AddNext( page5 );
            page4.AddNext( page5 );
            page5.AddNext( page99 );

            page1.DoAction += page1_action;
            page2.DoAction += page2_action;
            page2.DoNext   += page2_next;

            page3.DoAction += page3_action;
            page3.DoNext   += page3_next;

            page4.DoAction += page4_action;
            page4.DoNext   += page4_next;

            page5.DoAction += page5_action;

            page98.DoAction += page98_action;

            page99.DoAction += page99_action;
            page99.DoClose  += page99_close;

            // Start is called only after all pages are linked and all handlers are attached.
            Start();
        }

        #endregion

        private void InitializeApplication()
        {
            application = Apps.SmallBusiness;
        }

        private void page1_action( object sender, EventArgs e )
        {
            ResetText( page1 );
        }

        // Encontrar ruta de instalación

        private void page2_action( object sender, EventArgs e )
        {
            ResetText( page2 );
        }

        private void page2_next( object sender, EventArgs e )
        {
            application.FullPath = page2.txtPath.Text;
        }

        // Indicar numero serie
        
        private void page3_action( object sender, EventArgs e )
        {
            // An existing non-demo licence prefills the serial boxes from its keycode split on
            // '-'. For example, a keycode A-B-C gives A, B and C. This assumes at least three
            // parts. Without such a licence, demo mode is preselected.
            if ( licence.Exists() && !licence.IsDemo() )
            {
                string[] code = licence.getKeycode().Split('-');

                page3.txtCode1.Text = code[0];
                page3.txtCode2.Text = code[1];
                page3.txtCode3.Text = code[2];
            }
            else
            {
                page3.chkDemo.Checked = true;
            }

            ResetText( page3 );

            // The error box is hidden each time the page is shown, so an earlier message does not
            // linger.
            page3.groupError.Visible = false;
        }
        
        private void page3_next( object sender, EventArgs e )
        {
            // Cleared first so that only the result of this validation is shown.
            page3.groupError.Visible = false;

            if ( !page3.chkDemo.Checked )
            {
                // Validate returns -1, which moves to the offline page and flags the licence
                // offline. A result of 3 sets page3.State true, the same as demo mode. A result of
                // 2 shows licence_error_2. Any other value shows licence_error_0 and leaves State
                // untouched.
                switch ( licence.Validate(Licence.Format(page3.txtCode1.Text, page3.txtCode2.Text, page3.txtCode3.Text), true) )
                {
                    case -1:
                        MovePage( page4 );
                        licence.offline = true;
                        break;
                    case 2:
                        page3.groupError.Visible = true;
                        page3.lblError.Text = Resources.Texts.licence_error_2;
                        break;
                    case 3:
                        page3.State = true;
                        break;
                    default:
                        page3.groupError.Visible = true;
                        page3.lblError.Text = Resources.Texts.licence_error_0;
                        break;
                }
            }
            else
            {
                // Demo mode skips serial validation entirely.
                page3.State = true;
            }
                
        }
        
        // Instalacion sin internet

        private void page4_action( object sender, EventArgs e )
        {
            ResetText( page4 );

            // Shows the serial formatted from page 3's boxes, next to the installation code from
            // Licence.GetOfflineCode.
            page4.txtSerialNumber.Text     = Licence.Format(page3.txtCode1.Text, page3.txtCode2.Text, page3.txtCode3.Text);
            page4.txtInstallationCode.Text = Licence.GetOfflineCode();
        }

        private void page4_next( object sender, EventArgs e )
        {
            page4.txtActivationCode.ClearError();

            // A matching activation code moves straight to page 5. Otherwise the activation box is
            // marked with an error that has empty text.
            if ( Licence.ValidateOffline(Licence.Format(page3.txtCode1.Text, page3.txtCode2.Text, page3.txtCode3.Text),
                                         page4.txtActivationCode.Text) )
            {
                MovePage(page5);
            }
            else
            {
                page4.txtActivationCode.SetError("");
            }
        }

        // Instalacion

        private void page5_action( object sender, EventArgs e )
        {
            ResetText( page5 );

            // The UI thread's culture is passed as the worker argument so that the worker thread
            // can adopt it and resource texts come out in the same language.
            page5.bw.DoWork += installation;
            page5.bw.RunWorkerAsync(Thread.CurrentThread.CurrentCulture);
        }

        // Instalacion error
            
        private void page98_action( object sender, EventArgs e )
        {
            ResetText( page98 );

            // Adds a blank line and then the message of the most recent Log entry to the page
            // description.
            page98.TextDescription += "\n \n" + Log.Last.Message;
        }

        // Instalacion finalizada

        private void page99_action( object sender, EventArgs e )
        {
            ResetText( page99 );
        }

        private void page99_close( object sender, EventArgs e )
        {
            if ( page99.chkPrograms.Checked )
            {
                string programFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonStartMenu) +
                                       "\\" + application.Name;

                Files.CreateDirectory( programFolder, false );

                Files.CreateShortcut(programFolder, application.Name, application.FullPath + "\\" + application.Executable);

                // Extra shortcuts come from numbered resource keys Shortcut1Name, Shortcut2Name
                // and so on. The loop stops at the first missing name, so the numbering must have
                // no gaps. Each shortcut uses the matching Exe, relative to the install folder,
                // and Arguments.
                int i = 1;
                while(ResourceString("Shortcut"+i+"Name") != null)
                {
                    Files.CreateShortcut(programFolder, ResourceString("Shortcut"+i+"Name"), application.FullPath + "\\" + ResourceString("Shortcut"+i+"Exe"), ResourceString("Shortcut"+i+"Arguments"));
                    i++;
                }
                // The uninstall shortcut runs an uninstaller in the system folder and passes
                // application.Id and the quoted install path as its arguments.
                Files.CreateShortcut(programFolder, "Uninstall", Files.GetSystemPath() + "ZKUninstaller.exe", application.Id + " \"" + application.FullPath + "\"");
            }

            if ( page99.chkDesktop.Checked ) 
            {
                Files.CreateShortcut(Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), application.Name, application.FullPath + "\\" + application.Executable);
            }

            // Adds a shortcut to the quick launch folder under the roaming application data folder
            // and one to the Links folder under Favorites.
            if ( page99.chkQuickLaunch.Checked )
            {
                Files.CreateShortcut(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Microsoft\\Internet Explorer\\Quick Launch",
                                     application.Name, 
                                     application.FullPath + "\\" + application.Executable);
                Files.CreateShortcut(Environment.GetFolderPath(System.Environment.SpecialFolder.Favorites) + "\\Links",
                                     application.Name,
                                     application.FullPath + "\\" + application.Executable);
            }
        }
        
        /// <summary>
        /// Runs on page 5's worker thread. Most steps run only while failed is false, so the first
        /// failure skips the later guarded steps. The progress texts, the temp cleanup and the
        /// final MovePage still run after a failure.
        /// </summary>
        private void installation( object sender, DoWorkEventArgs args )
        {
            // The progress control is enabled through Invoke so that the change runs on the UI
            // thread.
            Invoke( new Action( () => page5.progress.Enabled = true ) );

            page5.progress.Percentage = 0;
            page5.ProgressText( "" );

            // Adopts the culture passed from page5_action, so the Resources.Texts lookups below
            // match the UI language.
            Thread.CurrentThread.CurrentCulture   = (CultureInfo)args.Argument;
            Thread.CurrentThread.CurrentUICulture = (CultureInfo)args.Argument;

            bool failed = false;

            // Variables y inicializaciones

            string exeFolder     = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ) + "\\";
            // The folder strings end with a backslash so that file names can be appended directly.
            string installFolder = application.FullPath + "\\";
            string dataFolder    = application.DataPath + "\\";
            string tempFolder    = Path.GetTempPath() + application.Path + "\\";
            string copyFolder    = tempFolder + "extract\\";
            // Used as systemFolder + file.Name below, so the code relies on the returned path
            // ending with a separator.
            string systemFolder  = Files.GetSystemPath();

            // Creacion de carpetas necesarias para el proceso

            if ( !failed )
            {
                failed = !Files.CreateDirectory( tempFolder, true );
            }

            if ( !failed )
            {
                failed = !Files.CreateDirectory( copyFolder, true );
            }


            // Copia de los paquetes de instalacion

            if ( !failed )
            {
                // The embedded packages are stored under the fixed names 101.cab, 102.cab and
                // 103.cab. Downloaded updates overwrite these same names, and extraction reads
                // them.
                failed = !Files.CopyResourceFile( "Installer.Configuration.librerias.cab", tempFolder + "101.cab" );
                page5.progress.Percentage = 5;
            }

            if ( !failed )
            {
                failed = !Files.CopyResourceFile( "Installer.Configuration.librerias_zk.cab", tempFolder + "102.cab" );
                page5.progress.Percentage = 10;
            }

            if ( !failed )
            {
                failed = !Files.CopyResourceFile( "Installer.Configuration.application.cab", tempFolder + "103.cab" );
                page5.progress.Percentage = 15;
            }


            // Actualizaciones

            if ( page1.chkUpdate.Checked )
            {

                page5.ProgressText( Resources.Texts.progress_search_updates );

                // The reply is used only when nothing has failed and it is not "-1", not empty and
                // at least 42 characters long.
                string result = HTTP.Get("cabs?p="+application.Id);

                if ( !failed && result != "-1" && result != "" && result.Length >= 42 )
                {

                    page5.ProgressText( Resources.Texts.progress_download_updates );

                    if ( !failed )
                    {
                        page5.progress.Percentage = 20;
                        failed = !UpdateCAB( result, 1, tempFolder );
                    }

                    if(!failed)
                    {
                        page5.progress.Percentage = 25;
                        failed = !UpdateCAB(result, 2, tempFolder);
                    }

                    if(!failed)
                    {
                        page5.progress.Percentage = 30;
                        // Package 3 is downloaded under the application's lowercased CabName and
                        // then renamed. For example, a CabName of App gives app.cab, which becomes
                        // 103.cab.
                        failed = !UpdateCAB(result, 3, tempFolder, application.CabName.ToLower() + ".cab");
                    }

                }

            }


            // Extraccion y copiado de librerias

            List<string> libreriasRegister = new List<string>();

            page5.ProgressText( Resources.Texts.progress_extract );

            if ( !failed )
            {
                page5.progress.Percentage = 40;
                failed = !Files.ExtractCAB(tempFolder + "101.cab", copyFolder);
            }

            if ( !failed )
            {
                page5.progress.Percentage = 50;
                failed = !Files.ExtractCAB(tempFolder + "102.cab", copyFolder);
            }

            try 
            {

                // Places every extracted file by extension. Files ending in .dll or .ocx go to the
                // system folder and are queued for registration. Files ending in .dll_, .ocx_,
                // .tlb_ or .olb_ lose the trailing underscore (x.dll_ becomes x.dll) and are not
                // registered. Files ending in .sys go to drivers, and all others go to the system
                // folder.
                foreach(FileInfo file in new DirectoryInfo(copyFolder).GetFiles("*", SearchOption.AllDirectories) )
                {
                    string copyDestination = "";

                    switch(file.Extension)
                    {

                        case ".ocx":
                        case ".dll": 
                            copyDestination = systemFolder + file.Name;
                            libreriasRegister.Add(copyDestination);
                            break;

                        case ".ocx_":
                        case ".dll_":
                        case ".tlb_":
                        case ".olb_":
                            copyDestination = systemFolder + file.Name.Substring(0, file.Name.Length-1);
                            break;

                        case ".sys": 
                            copyDestination = systemFolder + "drivers\\"+file.Name; 
                            break;

                        default: 
                            copyDestination = systemFolder + file.Name; 
                            break;

                    }

                    page5.ProgressText( string.Format(Resources.Texts.progress_copy_dll, copyDestination) );

                    try 
                    {

                        // A file is replaced only if the destination is missing or its version is
                        // not newer than the packaged one. A failure on a single file is
                        // swallowed, so the loop continues with the next file.
                        if(!File.Exists(copyDestination) || Files.Version(copyDestination) <= Files.Version(file.FullName))
                        {
                            Files.Delete(copyDestination);
                            file.MoveTo(copyDestination);
                            Files.SetInheritance(copyDestination);
                        }

                    }
                    catch(Exception){}

                }


                // Registration runs only after every file has been moved, so libraries that depend
                // on each other are already in place.
                foreach(string libreriaItem in libreriasRegister)
                {
                    page5.ProgressText( string.Format(Resources.Texts.progress_register_dll, libreriaItem) );
                    Files.Register(libreriaItem);
                }


            }
            catch(Exception exc)
            {
                // A failure in enumeration, in the catch-free part of the move loop or in
                // registration is logged and marks the whole installation as failed.
                Log.Add(exc);
                failed = true;
            }


            // Directorios necesarios en la instalación

            if ( !failed )
            {
                failed = !Files.CreateDirectory( dataFolder, false );
            }

            if ( !failed )
            {
                failed = !Files.CreateDirectory( installFolder, false );
            }

            if ( !failed )
            {
                // Prepares the extraction folder again before the application package is extracted
                // into it.
                failed = !Files.CreateDirectory( copyFolder, true );
            }


            // Extraccion de archivos de la aplicación

            if ( !failed )
            {
                page5.progress.Percentage = 60;
                page5.ProgressText( Resources.Texts.progress_extract );
                failed = !Files.ExtractCAB(tempFolder + "103.cab", copyFolder);
            }

            if ( !failed )
            {
                // Progress_CopyFiles is called for each copied file and moves the bar through the
                // 70–95 range.
                failed = !Files.Copy(copyFolder, installFolder, Progress_CopyFiles);
            }


            // Copia personalizaciones

            page5.ProgressText("Installing customization.");

            // Optional customisation files placed next to the installer executable overwrite any
            // copies in the install folder.
            if ( !failed && File.Exists(exeFolder + "data.ini") )
            {
                File.Copy(exeFolder + "data.ini", installFolder + "data.ini", true);
            }

            if ( !failed && File.Exists(exeFolder + "fondo.jpg") )
            {
                File.Copy(exeFolder + "fondo.jpg", installFolder + "fondo.jpg", true);
            }


            // Archivo de idiomas.
            
            page5.ProgressText("Creation language files.");

            if ( !failed )
            {
                // Records the current UI language under a [Language] section.
                File.WriteAllText(installFolder + "\\DefaultSettings.ini", "[Language]\r\nLanguage=" + Languages.Current);
            }


            // Instala servicios

            page5.ProgressText("Installing services.");

            int j = 1;
            // Services follow the same gap-free numbering as shortcuts (Service1Name, Service1Exe,
            // ...). Each executable path is relative to the install folder.
            while(!failed && ResourceString("Service"+j+"Name") != null)
            {
                Services.Create(ResourceString("Service"+j+"Name"), application.FullPath + "\\" + ResourceString("Service"+j+"Exe"));
                j++;
            }


            // Instala licencia y escribe información en el registro del sistema.

            page5.ProgressText( "Installing licence" );

            if ( !failed )
            {

                if ( !page3.chkDemo.Checked )
                {
                    failed = !licence.Install(Licence.Format(page3.txtCode1.Text, page3.txtCode2.Text, page3.txtCode3.Text));
                }
                else
                {
                    failed = !licence.InstallDemo();
                }

                if ( !failed )
                {

                    // Re-reads the path box through Invoke because this code runs off the UI
                    // thread. UninstallRegistry.Install then records that path.
                    application.FullPath = (string)Invoke( new Func<string>( () => page2.txtPath.Text ) );
                    UninstallRegistry.Install( application );

                }
                else
                {
                    Log.Add("An error was ocurred when try to install the licence. This installer was interrupted before the application was fully installed.");
                }

            }


            // Borra archivos temporales

            page5.ProgressText( "Delete installation files." );

            // The temp folder is deleted whether or not installation failed.
            Files.Delete(tempFolder);

            page5.ProgressText( "" );
            page5.progress.Percentage = 100;

            // Vamos a la página de inicio

            if ( failed )
            {
                MovePage( page98 );
            }
            else
            {
                MovePage( page99 );
            }

        }





        // CUSTOM

        private void ResetText( WizardPage page )
        {
            // Sets the title and description from the page's own resources. The description
            // resource is formatted with the application name.
            page.TextTitle = string.Format( Resources.Texts.title, application.Name );

            ComponentResourceManager pageResources = new ComponentResourceManager( page.GetType() );
            page.TextDescription = string.Format( pageResources.GetString("$this.TextDescription"), application.Name );
        }

        private string ResourceString( string value )
        {
            if ( resources == null )
            {
                // ResourceManager.GetString returns null for a missing key. The shortcut and
                // service loops rely on this to stop.
                resources = new ResourceManager("Installer.Configuration."+application.CabName, Assembly.GetEntryAssembly());
            }

            return resources.GetString(value);
        }


        /// <summary>
        /// Downloads package id and stores it as "10" + id + ".cab" in path. When cabName is given,
        /// the file is downloaded under that name and then moved to the numbered name. It returns
        /// true on success.
        /// </summary>
        private bool UpdateCAB( string result, int id, string path, string cabName = null )
        {
            bool failed = false;

            string name = "10" + id + ".cab";

            if ( string.IsNullOrEmpty(cabName) ) cabName = name;

            failed = !HTTP.DownloadCAB( path, cabName );

            if(!failed && cabName != name)
            {
                Files.Move(path + cabName, path + name);
            }

            return !failed;
        }
        
        private void Progress_CopyFiles( int step, int total, string file )
        {
            // Maps copy progress onto 70–95%. For example, with total 50 and step 10 the result is
            // 70 + 0.5 × 10 = 75, and when step equals total it reaches 95.
            page5.progress.Percentage = (70f + ((25f / total) * step));
            page5.ProgressText( string.Format(Resources.Texts.progress_copy_file, file) );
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
        /// Sets only the form-level properties and the icon from resources. All pages are created
        /// in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager formResources = new ComponentResourceManager( typeof(frmMain) );

            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize          = new System.Drawing.Size( 300, 300 );
            this.Icon                = (System.Drawing.Icon)formResources.GetObject( "$this.Icon" );
            this.Name                = "frmMain";
            this.Text                = "Installer";

            this.ResumeLayout( false );
        }

        #endregion

    }

}
