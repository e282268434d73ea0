// Stand-in for the maker's update and licence server, which can't be had: a small HttpListener
// server on loopback. Server.exe <address> <folder>, the address matching the installer's
// UpdateServer setting.
//   cabs?p=ID        one line for each CAB in the folder: name, size, MD5
//   <name>.cab       that file, or 404
//   licence?s=SERIAL always refused: 0

using System;
using System.IO;
using System.Net;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Server
{
    public static class Program
    {
        public static void Main( string[] args )
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add( args[0] );
            listener.Start();

            while ( true )
            {
                HttpListenerContext context = listener.GetContext();
                string              name    = context.Request.Url.AbsolutePath.Trim( '/' );
                string              file    = Path.Combine( args[1], Path.GetFileName( name ) );
                byte[]              answer  = new byte[0];

                if ( name == "cabs" )
                {
                    answer = Encoding.UTF8.GetBytes( string.Join( "\n", Directory.GetFiles( args[1], "*.cab" ).OrderBy( cab => cab ).Select( Describe ) ) );
                }
                else if ( name == "licence" )
                {
                    answer = Encoding.UTF8.GetBytes( "0" );
                }
                else if ( name.EndsWith( ".cab" ) && File.Exists( file ) )
                {
                    answer = File.ReadAllBytes( file );
                }
                else
                {
                    context.Response.StatusCode = 404;
                }

                context.Response.OutputStream.Write( answer, 0, answer.Length );
                context.Response.Close();
            }
        }

        private static string Describe( string cab )
        {
            using ( MD5 md5 = MD5.Create() )
            {
                return Path.GetFileName( cab ) + " " + new FileInfo( cab ).Length + " " +
                       BitConverter.ToString( md5.ComputeHash( File.ReadAllBytes( cab ) ) ).Replace( "-", "" ).ToLower();
            }
        }
    }
}
