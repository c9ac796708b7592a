// Stand-in for the engine's host types (SeqEdit.Support, UI.Ax, Utility, Win32Interop): the parts FileDiffer's window and start-up use.
using System;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public interface ITSApplication
    {
        Engine Engine { get; }
    }

    public interface ITSDocument { }

    public interface ITSFileHolder
    {
        PropertyObjectFile FileObject { get; }
    }

    public class ParametricSweepParametersUserControl { }
    public class TestVectorsTableLocationsDetail { }
}

namespace NationalInstruments.TestStand.Interop.UI.Ax
{
    public class AxApplicationMgr { }
}

namespace NationalInstruments.TestStand.Utility
{
    public static class LaunchTestStandApplicationInNewDomain
    {
        /// <summary>
        /// Runs the entry point on the calling thread; an exception escaping it goes to the error handler.
        /// </summary>
        public static void LaunchProtected(Action<string[]> entryPoint, string[] args, string applicationName, Action<string, Exception> errorHandler, bool unused)
        {
            try
            {
                entryPoint(args);
            }
            catch (Exception ex)
            {
                errorHandler(applicationName, ex);
            }
        }
    }
}

namespace Win32Interop
{
    public static class WindowsFunction
    {
        /// <summary>
        /// Ends this process at once with the exit code.
        /// </summary>
        public static void TerminateProcess(IntPtr processHandle, int exitCode)
        {
            Environment.Exit(exitCode);
        }
    }
}
