// Stands in for Outlook's start and exit: the in-memory Outlook filled from the mailbox file beside
// the host, the add-in registered, found in the registry, created and connected (host version 15),
// and on exit Outlook's Quit followed by the add-in's disconnection.
using System;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using ObroVik.MSO;

namespace OutlookHost
{
    public sealed class HostSession
    {
        public const string ProfileName = "Outlook";
        private const string AddinFileName = "olOutgoingEmailChecker.dll";
        private const string MailboxFileName = "mailbox.xml";

        private bool closed;

        private HostSession(MemoryApplication application, OBDELIXAddinModule module)
        {
            this.Application = application;
            this.Module = module;
        }

        public MemoryApplication Application { get; private set; }

        public OBDELIXAddinModule Module { get; private set; }

        /// <summary>
        /// Runs on the UI thread: the add-in's startup (and the trial form it may show) runs here.
        /// </summary>
        public static HostSession Start()
        {
            string directory = Path.GetDirectoryName(typeof(HostSession).Assembly.Location);
            MemoryApplication application = new MemoryApplication();
            Mailbox.Load(application, Path.Combine(directory, MailboxFileName));

            string progId = AddinLoader.Register(Path.Combine(directory, AddinFileName));
            OBDELIXAddinModule module = AddinLoader.Create(progId);
            module.Connect(application, application.MajorVersion, ProfileName);
            application.RaiseStartup();
            return new HostSession(application, module);
        }

        /// <summary>
        /// Outlook's exit: Quit, then the add-in is disconnected. Only the first call does anything.
        /// </summary>
        public void Close()
        {
            if (this.closed)
                return;
            this.closed = true;
            Run("Quit", this.Application.RaiseQuit);
            Run("Disconnect", this.Module.Disconnect);
        }

        /// <summary>
        /// Runs what a person or Outlook started; an exception is written to the console and the
        /// host goes on.
        /// </summary>
        internal static void Run(string what, Action action)
        {
            try
            {
                action();
            }
            catch (System.Exception exc)
            {
                Log(what, exc);
            }
        }

        internal static void Log(string what, System.Exception exc)
        {
            Console.Error.WriteLine("OutlookHost: " + what + ": " + exc);
        }
    }
}
