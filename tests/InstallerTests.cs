/*
 * End-to-end tests that drive the installer's wizard window page by page, then check the files,
 * registry values and shortcuts it left on this machine. Every step on the window is handed to
 * installer.Run as a function of the form, and its result comes back as an object. Install first
 * clears what an earlier run left, then starts the wizard. It waits through Until and finally
 * returns the name of the page shown. The tests that need the update and licence server create an
 * UpdateServer before the installer and dispose it last; the others start none.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Net;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;
using Installer;
using Wizard;
using SetupUtils;
using static Tests.RunningInstaller;

namespace Tests
{
    public class InstallerTests
    {

        /// <summary>
        /// GetTempPath ends in a separator, so this names a folder directly inside the temp folder.
        /// The page 98 test also uses the same path with ".file" appended, as a file.
        /// </summary>
        private static readonly string InstallFolder = Path.GetTempPath() + "SmallBusinessTest";

        // Page 0 in Spanish, updates as asked, the folder on page 2, the demo on page 3: Next starts the installation,
        // whose worker may touch no control of the window's thread.
        private static object StartInstallation( Form form, string folder, bool update )
        {
            // Makes any use of a control from a thread other than the one that made it throw
            // InvalidOperationException, instead of going unnoticed.
            Control.CheckForIllegalCrossThreadCalls = true;
            // Picks the item by key with SelectItem, so the step does not depend on the text shown
            // for Spanish.
            Shown<WizardPage0>( form ).cmbLanguage.SelectItem( "es" );
            Click( form, "btnNext" );
            Shown<WizardPage1>( form ).chkUpdate.Checked = update;
            Click( form, "btnNext" );
            Shown<WizardPage2>( form ).txtPath.Text = folder;
            Click( form, "btnNext" );
            Shown<WizardPage3>( form ).chkDemo.Checked = true;
            // The result of the last Next is what Run hands back to a caller that passes this
            // method.
            return Click( form, "btnNext" );
        }

        // Pages 0 to 2 as they come, then a serial on page 3.
        private static object TypeSerial( Form form )
        {
            // These three Nexts leave pages 0 to 2 at their defaults. The serial tests stop at
            // page 3 or 4, before any installation, so no folder is set.
            Click( form, "btnNext" );
            Click( form, "btnNext" );
            Click( form, "btnNext" );

            WizardPage3 page3 = Shown<WizardPage3>( form );
            // With the demo unchecked, page 3 goes by the serial in three five-letter parts. The
            // page 4 test expects them joined as AAAAA-BBBBB-CCCCC, the way Licence.Format joins
            // them.
            page3.chkDemo.Checked = false;
            page3.txtCode1.Text   = "AAAAA";
            page3.txtCode2.Text   = "BBBBB";
            page3.txtCode3.Text   = "CCCCC";

            return Click( form, "btnNext" );
        }

        // Clears what an earlier installation left, then runs the step, which crosses domains and so captures nothing.
        private static string Install( RunningInstaller installer, Func<Form, object> start )
        {
            Files.Delete( InstallFolder );
            // The system folder is asked for inside the installer through Run. When
            // Environment.SystemDirectory is empty, GetSystemPath reads the SystemPath setting of
            // the running program's configuration, so this gives the installer's folder.
            installer.Run( form => Files.Delete( Files.GetSystemPath() ) );
            foreach ( string key in new[] { @"SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs", @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\SmallBusiness", @"SYSTEM\CurrentControlSet\Services\SmallBusinessService" } )
            {
                // These are the keys written by Register, UninstallRegistry.Install and
                // Services.Create. Passing false means a key that is missing raises no exception,
                // so a run on a clean machine goes through.
                Registry.LocalMachine.DeleteSubKeyTree( key, false );
            }

            installer.Run( start );
            // Until is given a check that the page shown is no longer WizardPage5. The name read
            // next is the page the installation ended on: WizardPage99 or WizardPage98 in these
            // tests.
            installer.Until( form => Shown<WizardPage>( form ).Name != "WizardPage5" );

            return (string)installer.Run( form => Shown<WizardPage>( form ).Name );
        }

        [Fact]
        public void Installation_ends_on_page_99_with_everything_in_place()
        {
            using ( RunningInstaller installer = new RunningInstaller() )
            {
                // A reinstallation: the folder already holds the customization that lies beside Installer.exe.
                File.WriteAllText( Path.Combine( RunningInstaller.Folder, "data.ini" ), "new" );
                Assert.Equal( "WizardPage99", Install( installer, form =>
                {
                    Directory.CreateDirectory( InstallFolder );
                    File.WriteAllText( InstallFolder + "\\data.ini", "old" );
                    return StartInstallation( form, InstallFolder, false );
                } ) );

                // Read through Run for the same reason as in Install: the path comes from the
                // installer's own configuration.
                string system = (string)installer.Run( form => Files.GetSystemPath() );

                Assert.True( File.Exists( InstallFolder + "\\Tools\\SmallBusinessBackup.exe" ) );
                Assert.Equal( "new", File.ReadAllText( InstallFolder + "\\data.ini" ) );
                // Holds the language picked on page 0, "es", with a CR LF line break.
                Assert.Equal( "[Language]\r\nLanguage=es", File.ReadAllText( InstallFolder + "\\DefaultSettings.ini" ) );
                Assert.True( File.Exists( system + "sbgrid.ocx" ) );
                Assert.True( File.Exists( system + "drivers\\sbkey.sys" ) );
                // Register adds one to the count on each call, starting from 0 when there is no
                // value. Install deleted the key first, so any count above 0 means sbcore.dll was
                // registered in this run.
                Assert.True( (int)Registry.GetValue( @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs", system + "sbcore.dll", 0 ) > 0 );
                Assert.Equal( "\"" + InstallFolder + "\\SmallBusinessService.exe\"",
                              Registry.GetValue( @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\SmallBusinessService", "ImagePath", null ) );
                // The string is the uninstaller in the system folder, then App.Id (1 for Small
                // Business), then the install folder, with both paths in quotes.
                Assert.Equal( "\"" + system + "ZKUninstaller.exe\" 1 \"" + InstallFolder + "\"",
                              Registry.GetValue( @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\SmallBusiness", "UninstallString", null ) );
                Assert.False( Directory.Exists( Path.GetTempPath() + "SmallBusiness" ) );
            }
        }

        [Fact]
        public void Finish_writes_the_shortcuts()
        {
            using ( RunningInstaller installer = new RunningInstaller() )
            {
                string programs    = Environment.GetFolderPath( Environment.SpecialFolder.CommonStartMenu ) + "\\Small Business\\";
                string desktop     = Environment.GetFolderPath( Environment.SpecialFolder.Desktop ) + "\\Small Business.lnk";
                string quickLaunch = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) + "\\Microsoft\\Internet Explorer\\Quick Launch\\Small Business.lnk";
                // The three shortcut locations are cleared first, so the asserts only see files
                // written in this run. Files.Delete returns true even when nothing is there.
                Files.Delete( programs );
                Files.Delete( desktop );
                Files.Delete( quickLaunch );
                Install( installer, form => StartInstallation( form, InstallFolder, false ) );

                installer.Run( form =>
                {
                    // Ticks the quick-launch option before Finish. The last assert expects that
                    // shortcut to exist.
                    Shown<WizardPage99>( form ).chkQuickLaunch.Checked = true;
                    ( (Button)form.Controls.Find( "btnNext", true )[0] ).PerformClick();
                    // On the End page, Next runs the page's DoClose handlers and then closes the
                    // form, so nothing is read back from the window.
                    return null;
                } );

                // CreateShortcut writes a 76-byte header, then each text as a 2-byte length and
                // UTF-16 characters. Every text therefore starts at an even offset, so decoding
                // the whole file as Unicode yields the target and arguments intact, ready for
                // Contains.
                string backup = Encoding.Unicode.GetString( File.ReadAllBytes( programs + "Backup.lnk" ) );
                Assert.Contains( InstallFolder + "\\Tools\\SmallBusinessBackup.exe", backup );
                // "/auto" is the argument written after the backup tool's path.
                Assert.Contains( "/auto", backup );
                Assert.True( File.Exists( programs + "Uninstall.lnk" ) );
                Assert.True( File.Exists( desktop ) );
                Assert.True( File.Exists( quickLaunch ) );
            }
        }

        [Fact]
        public void A_folder_that_cannot_be_made_ends_on_page_98_with_the_cause()
        {
            // Puts a file where the requested install folder's parent would be, so the
            // installation is expected to fail when it makes that folder.
            File.WriteAllText( InstallFolder + ".file", "" );

            using ( RunningInstaller installer = new RunningInstaller() )
            {
                Assert.Equal( "WizardPage98", Install( installer, form => StartInstallation( form, InstallFolder + ".file\\App", false ) ) );
                // The expected description is the fixed message, a blank line, then Log.Last's
                // message. Log.Last is read inside the installer through Run, since that is where
                // the failure was logged.
                Assert.Equal( "Small Business could not be installed.\n \n" + installer.Run( form => Log.Last.Message ),
                              installer.Run( form => Shown<WizardPage>( form ).TextDescription ) );
            }
        }

        [Fact]
        public void A_serial_refused_by_the_server_keeps_page_3_with_the_error()
        {
            using ( UpdateServer server = new UpdateServer() )
            using ( RunningInstaller installer = new RunningInstaller() )
            {
                // The server's licence route always answers 0. The test expects the wizard to stay
                // on page 3 with the error shown.
                Assert.Equal( "WizardPage3", installer.Run( TypeSerial ) );
                // Gives null when groupError is hidden, so a hidden error fails the assert just as
                // a wrong text would.
                Assert.Equal( "The serial number is not valid.", installer.Run( form => Shown<WizardPage3>( form ).groupError.Visible ? Shown<WizardPage3>( form ).lblError.Text : null ) );
            }
        }

        [Fact]
        public void Without_the_server_page_4_shows_the_codes_and_refuses_the_activation()
        {
            using ( RunningInstaller installer = new RunningInstaller() )
            {
                // With no server, HTTP.Get catches the WebException and returns "-1", which
                // Validate parses to -1. The test then expects page 4, which offers offline
                // activation.
                Assert.Equal( "WizardPage4", installer.Run( TypeSerial ) );
                // GetOfflineCode takes the first 15 hex digits of the MD5 of the machine name and
                // splits them into three groups of five. The test computes the same value to
                // compare.
                Assert.Equal( "AAAAA-BBBBB-CCCCC " + Licences.Licence.GetOfflineCode(),
                              installer.Run( form => Shown<WizardPage4>( form ).txtSerialNumber.Text + " " + Shown<WizardPage4>( form ).txtInstallationCode.Text ) );

                Assert.Equal( "WizardPage4 MistyRose", installer.Run( form =>
                {
                    // ValidateOffline returns false for any code. Next is therefore expected to
                    // stay on page 4 and paint the field with SetError's MistyRose, whose Color
                    // name is "MistyRose".
                    Shown<WizardPage4>( form ).txtActivationCode.Text = "12345-67890";
                    return Click( form, "btnNext" ) + " " + Shown<WizardPage4>( form ).txtActivationCode.BackColor.Name;
                } ) );
            }
        }

        [Fact]
        public void Updates_from_the_server_are_installed_in_place_of_the_embedded_packages()
        {
            using ( UpdateServer server = new UpdateServer() )
            using ( RunningInstaller installer = new RunningInstaller() )
            {
                // Each CAB holds files whose content is their own name. The asserts below look for
                // update102.dll in the system folder and for Updated.txt, but no backup tool, in
                // the install folder, which shows the downloaded smallbusiness.cab was installed
                // instead of the embedded package.
                server.AddCab( "101.cab", "update101.dll" );
                server.AddCab( "102.cab", "update102.dll" );
                server.AddCab( "smallbusiness.cab", "SmallBusiness.exe", "Updated.txt" );

                Assert.Equal( "WizardPage99", Install( installer, form => StartInstallation( form, InstallFolder, true ) ) );
                Assert.True( File.Exists( InstallFolder + "\\Updated.txt" ) );
                Assert.False( File.Exists( InstallFolder + "\\Tools\\SmallBusinessBackup.exe" ) );
                Assert.True( File.Exists( (string)installer.Run( form => Files.GetSystemPath() ) + "update102.dll" ) );
            }
        }

    }

    // The server stand-in, at the installer's UpdateServer setting, serving CABs that the test makes.
    public sealed class UpdateServer : IDisposable
    {

        /// <summary>
        /// Ends in a slash because file names are appended to it directly.
        /// </summary>
        private readonly string  folder = Path.GetTempPath() + "SmallBusinessUpdates/";
        private readonly Process process;

        public UpdateServer()
        {
            // Reads the address from Installer.exe.config beside the installer, so the server
            // listens where the installer will ask. Single throws if the setting is missing or
            // appears twice.
            string address = XDocument.Load( Path.Combine( Folder, "Installer.exe.config" ) ).Descendants( "add" )
                                      .Single( setting => (string)setting.Attribute( "key" ) == "UpdateServer" ).Attribute( "value" ).Value;

            // Emptied so that CABs from an earlier test are not listed by the cabs route.
            Files.CreateDirectory( folder, true );
            process = Process.Start( "mono", "\"" + Path.Combine( Folder, "Server.exe" ) + "\" " + address + " " + folder );

            // Polls the cabs route every 100 ms and fails the test after 100 tries, about ten
            // seconds.
            for ( int tries = 0; !Answers( address ); tries++ )
            {
                Assert.True( tries < 100, "the server did not start" );
                System.Threading.Thread.Sleep( 100 );
            }
        }

        private static bool Answers( string address )
        {
            try
            {
                // WebClient throws WebException both when nothing listens yet and on an error
                // status, so any successful answer means the server is up.
                new WebClient().DownloadString( address + "cabs" );
                return true;
            }
            catch ( WebException )
            {
                return false;
            }
        }

        public void AddCab( string name, params string[] files )
        {
            foreach ( string file in files ) File.WriteAllText( folder + file, file );

            // -c creates the cabinet and -n stores each file without its folder, so extraction
            // puts the files directly in the target folder. WaitForExit keeps the loose files in
            // place until gcab has read them.
            Process.Start( new ProcessStartInfo( "gcab", "-c -n " + folder + name + " " + string.Join( " ", files.Select( file => folder + file ) ) ) { UseShellExecute = false } ).WaitForExit();
            // Only the cabinet stays in the folder the server serves.
            foreach ( string file in files ) File.Delete( folder + file );
        }

        public void Dispose()
        {
            // The server loops forever, so it is killed. Waiting for it to exit releases its
            // address before the next test starts another one.
            process.Kill();
            process.WaitForExit();
        }

    }

}
