// Stand-in for the maker's SetupUtils library, which no registry serves: the setup steps that the
// installer calls, done for real on this machine. Where Windows has a tool that this machine lacks
// (regsvr32, the service manager) the step is written into Mono's registry instead.

using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.Configuration;
using System.Collections.Generic;
using System.Security.AccessControl;
using Microsoft.Win32;

namespace SetupUtils
{
    public class App
    {
        public int    Id;
        public string Name;
        public string Path;
        public string Executable;
        public string CabName;
        public string FullPath;

        public App( int id, string name, string path, string executable, string cabName )
        {
            Id         = id;
            Name       = name;
            Path       = path;
            Executable = executable;
            CabName    = cabName;
            FullPath   = Environment.GetFolderPath( Environment.SpecialFolder.ProgramFiles ) + "\\" + path;
        }

        public string DataPath
        {
            get { return Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ) + "\\" + Path; }
        }
    }

    public static class Apps
    {
        public static App SmallBusiness
        {
            get { return new App( 1, "Small Business", "SmallBusiness", "SmallBusiness.exe", "SmallBusiness" ); }
        }
    }

    public class Language
    {
        public string Name { get; }
        public string Code { get; }

        public Language( string name, string code )
        {
            Name = name;
            Code = code;
        }
    }

    public static class Languages
    {
        public static readonly List<Language> List = new List<Language> { new Language( "English", "en" ), new Language( "Español", "es" ) };

        public static string Current
        {
            get { return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName; }
            set { Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo( value ); }
        }
    }

    public static class Log
    {
        public static Exception Last { get; private set; }

        public static void Add( Exception exception )
        {
            Last = exception;
            Console.Error.WriteLine( exception.Message );
        }

        public static void Add( string message )
        {
            Add( new Exception( message ) );
        }
    }

    public static class Files
    {
        public static bool CreateDirectory( string path, bool clean )
        {
            return Try( () =>
            {
                if ( clean && Directory.Exists( path ) ) Directory.Delete( path, true );
                Directory.CreateDirectory( path );
            } );
        }

        public static bool CopyResourceFile( string name, string file )
        {
            return Try( () =>
            {
                using ( Stream resource = Assembly.GetEntryAssembly().GetManifestResourceStream( name ) )
                using ( Stream output   = File.Create( file ) )
                {
                    resource.CopyTo( output );
                }
            } );
        }

        // Hands on to cabextract, which gets the paths in this platform's form.
        public static bool ExtractCAB( string cab, string folder )
        {
            return Try( () =>
            {
                ProcessStartInfo info = new ProcessStartInfo( "cabextract", "-q -d \"" + Native( folder ) + "\" \"" + Native( cab ) + "\"" );
                info.UseShellExecute = false;

                using ( Process process = Process.Start( info ) )
                {
                    process.WaitForExit();
                    if ( process.ExitCode != 0 ) throw new IOException( "cabextract could not extract " + cab );
                }
            } );
        }

        public static bool Copy( string from, string to, Action<int, int, string> progress )
        {
            return Try( () =>
            {
                from = Path.GetFullPath( Native( from ) + "/" );

                string[] files = Directory.GetFiles( from, "*", SearchOption.AllDirectories );

                for ( int i = 0; i < files.Length; i++ )
                {
                    string target = Path.Combine( Native( to ), files[i].Substring( from.Length ) );

                    Directory.CreateDirectory( Path.GetDirectoryName( target ) );
                    File.Copy( files[i], target, true );
                    progress( i + 1, files.Length, target );
                }
            } );
        }

        public static bool Move( string from, string to )
        {
            return Delete( to ) && Try( () => File.Move( from, to ) );
        }

        public static bool Delete( string path )
        {
            return Try( () =>
            {
                if ( Directory.Exists( path ) ) Directory.Delete( path, true );
                else if ( File.Exists( path ) ) File.Delete( path );
            } );
        }

        public static System.Version Version( string file )
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo( file );
            return new System.Version( info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart );
        }

        // Mono has no system folder: the App.config setting SystemPath names the one to use.
        public static string GetSystemPath()
        {
            string path = Environment.SystemDirectory;

            if ( path == "" )
            {
                path = ConfigurationManager.AppSettings["SystemPath"];
                Directory.CreateDirectory( path + "\\drivers" );
            }

            return path.TrimEnd( '\\' ) + "\\";
        }

        public static void SetInheritance( string file )
        {
            FileSecurity security = new FileSecurity();
            security.SetAccessRuleProtection( false, false );
            File.SetAccessControl( file, security );
        }

        // Stand-in for regsvr32: counts the library among the shared ones.
        public static bool Register( string library )
        {
            return Try( () =>
            {
                using ( RegistryKey key = Registry.LocalMachine.CreateSubKey( @"SOFTWARE\Microsoft\Windows\CurrentVersion\SharedDLLs" ) )
                {
                    key.SetValue( library, (int)key.GetValue( library, 0 ) + 1, RegistryValueKind.DWord );
                }
            } );
        }

        // Writes a Shell Link (.lnk): its header, then the target and the arguments as Unicode strings.
        public static bool CreateShortcut( string folder, string name, string target, string arguments = "" )
        {
            return Try( () =>
            {
                Directory.CreateDirectory( folder );

                using ( BinaryWriter link = new BinaryWriter( File.Create( folder + "\\" + name + ".lnk" ) ) )
                {
                    link.Write( 0x4C );
                    link.Write( new Guid( "00021401-0000-0000-C000-000000000046" ).ToByteArray() );
                    link.Write( 0x08 | 0x20 | 0x80 );   // HasRelativePath, HasArguments, IsUnicode
                    link.Write( new byte[36] );          // attributes, times, size, icon
                    link.Write( 1 );                     // SW_SHOWNORMAL
                    link.Write( new byte[12] );          // hot key, reserved

                    foreach ( string text in new[] { target, arguments ?? "" } )
                    {
                        link.Write( (short)text.Length );
                        link.Write( Encoding.Unicode.GetBytes( text ) );
                    }

                    link.Write( 0 );                     // terminal block
                }
            } );
        }

        internal static bool Try( Action action )
        {
            try
            {
                action();
                return true;
            }
            catch ( Exception exception )
            {
                Log.Add( exception );
                return false;
            }
        }

        private static string Native( string path )
        {
            return path.Replace( '\\', Path.DirectorySeparatorChar );
        }
    }

    // The update server's address is the App.config setting UpdateServer.
    public static class HTTP
    {
        private static string Server
        {
            get { return ConfigurationManager.AppSettings["UpdateServer"]; }
        }

        public static string Get( string query )
        {
            try
            {
                using ( WebClient client = new WebClient() )
                {
                    return client.DownloadString( Server + query );
                }
            }
            catch ( WebException )
            {
                return "-1";
            }
        }

        public static bool DownloadCAB( string folder, string name )
        {
            return Files.Try( () =>
            {
                using ( WebClient client = new WebClient() )
                {
                    client.DownloadFile( Server + name, folder + name );
                }
            } );
        }
    }

    // Stand-in for the Windows service manager: the service's key in the registry.
    public static class Services
    {
        public static bool Create( string name, string exe )
        {
            return Files.Try( () =>
            {
                using ( RegistryKey key = Registry.LocalMachine.CreateSubKey( @"SYSTEM\CurrentControlSet\Services\" + name ) )
                {
                    key.SetValue( "ImagePath", "\"" + exe + "\"" );
                    key.SetValue( "Start", 2, RegistryValueKind.DWord );   // automatic
                    key.SetValue( "Type", 16, RegistryValueKind.DWord );   // own process
                }
            } );
        }
    }

    public static class UninstallRegistry
    {
        public static bool Install( App app )
        {
            return Files.Try( () =>
            {
                using ( RegistryKey key = Registry.LocalMachine.CreateSubKey( @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + app.Path ) )
                {
                    key.SetValue( "DisplayName", app.Name );
                    key.SetValue( "InstallLocation", app.FullPath );
                    key.SetValue( "UninstallString", "\"" + Files.GetSystemPath() + "ZKUninstaller.exe\" " + app.Id + " \"" + app.FullPath + "\"" );
                }
            } );
        }
    }
}
