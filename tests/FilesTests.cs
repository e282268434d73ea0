/*
 * Tests for the Files helpers, all working in one temp folder. Each test resets that folder before
 * use. Paths are handed in with backslashes, as the installer writes them, and Copy turns them
 * into this platform's separator.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Xunit;
using SetupUtils;

namespace Tests
{
    public class FilesTests
    {

        /// <summary>
        /// Shared by all three tests. xUnit runs the tests of one class one after another, so they
        /// never clash in this folder.
        /// </summary>
        private static readonly string Folder = Path.Combine( Path.GetTempPath(), "SmallBusinessFiles" );

        [Fact]
        public void CreateDirectory_empties_the_folder_only_when_clean()
        {
            Files.CreateDirectory( Folder, true );
            File.WriteAllText( Path.Combine( Folder, "kept.txt" ), "" );

            Assert.True( Files.CreateDirectory( Folder, false ) );
            Assert.True( File.Exists( Path.Combine( Folder, "kept.txt" ) ) );

            Assert.True( Files.CreateDirectory( Folder, true ) );
            // With clean set, the folder is deleted and made again, so kept.txt is gone as well.
            Assert.Empty( Directory.GetFileSystemEntries( Folder ) );
        }

        [Fact]
        public void Copy_keeps_subfolders_and_reports_each_file()
        {
            string from = Path.Combine( Folder, "from" );
            Files.CreateDirectory( Folder, true );
            Directory.CreateDirectory( Path.Combine( from, "sub" ) );
            File.WriteAllText( Path.Combine( from, "a.txt" ), "a" );
            File.WriteAllText( Path.Combine( from, "sub", "b.txt" ), "b" );

            List<string> steps = new List<string>();
            // Copy takes each file's path relative to the source root, so sub\b.txt lands under
            // to/sub. Progress gets i + 1 and the file count, giving 1/2 and then 2/2.
            Assert.True( Files.Copy( from + "\\", Folder + "\\to\\", ( step, total, file ) => steps.Add( step + "/" + total ) ) );

            Assert.Equal( new[] { "1/2", "2/2" }, steps );
            Assert.Equal( "b", File.ReadAllText( Path.Combine( Folder, "to", "sub", "b.txt" ) ) );
        }

        [Fact]
        public void Delete_takes_a_whole_folder_and_nothing_there_is_no_error()
        {
            Files.CreateDirectory( Path.Combine( Folder, "sub" ), true );
            File.WriteAllText( Path.Combine( Folder, "sub", "a.txt" ), "" );

            Assert.True( Files.Delete( Folder + "\\" ) );
            Assert.False( Directory.Exists( Folder ) );
            // The path now holds neither a folder nor a file, so Delete does nothing and still
            // returns true.
            Assert.True( Files.Delete( Folder ) );
        }

    }

}
