/*
 * Drives the real installer window through the wizard. The test checks the first page's language
 * list, then presses Next three times, checking each page's name and the last page's description.
 * It then presses Back until the first page shows again. Each check runs on the window's thread
 * and returns only a string.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Installer;
using Wizard;
using static Tests.RunningInstaller;

namespace Tests
{
    public class WizardTests
    {

        [Fact]
        public void Walks_from_page_0_to_page_3_and_back()
        {
            using ( RunningInstaller installer = new RunningInstaller() )
            {
                // Joining the items with | sends the whole list across domains as one string.
                Assert.Equal( "English|Español", installer.Run( form => string.Join( "|", Shown<WizardPage0>( form ).cmbLanguage.Items.Cast<string>() ) ) );

                Assert.Equal( "WizardPage1", installer.Run( form => Click( form, "btnNext" ) ) );
                Assert.Equal( "WizardPage2", installer.Run( form => Click( form, "btnNext" ) ) );
                Assert.Equal( "WizardPage3", installer.Run( form => Click( form, "btnNext" ) ) );
                Assert.Equal( "Type the serial number of Small Business, or install the demo version.", installer.Run( form => Shown<WizardPage>( form ).TextDescription ) );

                Assert.Equal( "WizardPage2", installer.Run( form => Click( form, "btnBack" ) ) );
                Assert.Equal( "WizardPage1", installer.Run( form => Click( form, "btnBack" ) ) );
                Assert.Equal( "WizardPage0", installer.Run( form => Click( form, "btnBack" ) ) );
            }
        }

    }

}
