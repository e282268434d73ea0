/*
 * Runs Installer.exe's Main on a separate STA thread in a new AppDomain and waits until its window
 * is visible. Run hands a step to that domain through SetData. RunStep, called there through
 * DoCallBack, invokes the step on the window's thread and stores the result for Run to read. Until
 * polls a condition through Run. Dispose closes the window, waits for Main to return, then unloads
 * the domain.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;
using Wizard;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Tests
{
    // Runs the installer's own Main in a domain of its own, where Installer.exe is the entry assembly
    // whose resources frmMain reads, and runs each step on the window's thread.
    public sealed class RunningInstaller : IDisposable
    {

        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        private AppDomain domain;
        private Thread    thread;

        public RunningInstaller()
        {
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = Folder, ConfigurationFile = Path.Combine( Folder, "Installer.exe.config" ) };

            domain = AppDomain.CreateDomain( "Installer", null, setup );
            // ExecuteAssembly blocks until the installer's Main returns, so this thread lives as
            // long as the window.
            thread = new Thread( () => domain.ExecuteAssembly( Path.Combine( Folder, "Installer.exe" ) ) );
            // Windows Forms needs a single-threaded apartment for its message loop.
            thread.SetApartmentState( ApartmentState.STA );
            thread.Start();

            Until( form => form.Visible );
        }

        // The step gets the window; what it gives back must cross domains (strings, numbers).
        public object Run( Func<Form, object> step )
        {
            domain.SetData( "step", step );
            domain.DoCallBack( RunStep );
            return domain.GetData( "result" );
        }

        public void Until( Func<Form, object> condition, int seconds = 30 )
        {
            Stopwatch watch = Stopwatch.StartNew();

            // A null result, given before any form has a handle, or anything other than a boxed
            // true keeps the loop polling.
            while ( !Equals( Run( condition ), true ) )
            {
                // With the default 30 seconds, a check at 30.1 seconds fails the test instead of
                // waiting forever.
                Assert.True( watch.Elapsed.TotalSeconds < seconds, "the installer did not get there in time" );
                Thread.Sleep( 100 );
            }
        }

        public static T Shown<T>( Form form ) where T : WizardPage
        {
            // Looks only at children of the form's direct children; Single throws if none or
            // several of them are a T.
            return form.Controls.Cast<Control>().SelectMany( panel => panel.Controls.OfType<T>() ).Single();
        }

        public static object Click( Form form, string button )
        {
            ( (Button)form.Controls.Find( button, true )[0] ).PerformClick();
            return Shown<WizardPage>( form ).Name;
        }

        public void Dispose()
        {
            Run( form => { form.Close(); return null; } );
            // Waits for Main to return after the close, so the unload does not happen while the
            // installer is still running.
            thread.Join();
            AppDomain.Unload( domain );
        }

        private static void RunStep()
        {
            AppDomain current = AppDomain.CurrentDomain;
            Form      form    = Application.OpenForms.Cast<Form>().FirstOrDefault( open => open.IsHandleCreated );

            // With no form that has a handle yet, the result is null.
            current.SetData( "result", form == null ? null : form.Invoke( (Delegate)current.GetData( "step" ), form ) );
        }

    }

}
