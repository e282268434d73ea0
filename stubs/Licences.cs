// Stand-in for the maker's Licences library, which no registry serves. The licence is written into
// the application's data folder. The maker's rule for activation codes can't be had, so no serial
// passes here: the online check is the server's answer and the offline check always refuses.

using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using SetupUtils;

namespace Licences
{
    public class Licence
    {

        private const string Demo = "DEMO";

        public bool offline = false;

        private App application = null;

        public Licence( App application )
        {
            this.application = application;
        }

        private string LicenceFile
        {
            get { return application.DataPath + "\\licence.dat"; }
        }

        public static string Format( string code1, string code2, string code3 )
        {
            return code1 + "-" + code2 + "-" + code3;
        }

        public bool Install( string serial )
        {
            return Files.Try( () =>
            {
                Directory.CreateDirectory( application.DataPath );
                File.WriteAllText( LicenceFile, serial );
            } );
        }

        public bool InstallDemo()
        {
            return Install( Demo );
        }

        public bool Exists()
        {
            return File.Exists( LicenceFile );
        }

        public bool IsDemo()
        {
            return getKeycode() == Demo;
        }

        public string getKeycode()
        {
            return File.ReadAllText( LicenceFile );
        }

        // The licence server's answer; -1 when it can't be reached.
        public int Validate( string serial, bool online )
        {
            int answer;
            return int.TryParse( HTTP.Get( "licence?s=" + Uri.EscapeDataString( serial ) ), out answer ) ? answer : 0;
        }

        // The installation code: worked out from this machine's name.
        public static string GetOfflineCode()
        {
            using ( MD5 md5 = MD5.Create() )
            {
                string hash = BitConverter.ToString( md5.ComputeHash( Encoding.UTF8.GetBytes( Environment.MachineName ) ) ).Replace( "-", "" );
                return Format( hash.Substring( 0, 5 ), hash.Substring( 5, 5 ), hash.Substring( 10, 5 ) );
            }
        }

        public static bool ValidateOffline( string serial, string activationCode )
        {
            return false;
        }

    }

}
