/*
 * The program starts a TestStand engine through a protected launcher and acquires the
 * SequenceFileAPI license. It then loads differ settings from FileDiffer.ini in the TestStand
 * directory and lets command-line switches override them for this run. After that it either shows
 * a file-selection dialog, generates an XML report with no window, or runs the main differ form.
 * OpenAndDiffFilesStatusForm is a small progress window that subscribes to status and progress
 * events from the app form and the differ control, mirrors them in a label and a progress bar, and
 * unsubscribes and closes itself when diffing ends. When constructed with
 * startDiffingFilesWhenShown set, it starts the diff itself on first display.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using FileDifferUI;
using TSUtils = NationalInstruments.TestStand.TSUtils;

namespace FileDifferApp
{
    /// <summary>
    /// EventArgs carrying a diffing status message.
    /// </summary>
    public class UpdateDiffingStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor; there is no setter, so the message stays fixed once the
        /// event is raised.
        /// </summary>
        string mStatusMessage;
        public string StatusMessage
        {
            get
            {
                return mStatusMessage;
            }
        }

        public UpdateDiffingStatusEventArgs(string statusMessage)
        {
            mStatusMessage = statusMessage;
        }
    }

    public partial class OpenAndDiffFilesStatusForm : Form
    {
        /// <summary>
        /// Read once, by the Shown handler; when false, the form only reacts to events raised by
        /// the control and the app form.
        /// </summary>
        bool mStartDiffingFilesWhenShown;
        FileDifferControl mFileDifferControl;
        FileDifferAppForm mFileDifferApp;

        /// <summary>
        /// All four event subscriptions made here are removed only in the EndDiffing handler, which
        /// is also the only place the form closes itself.
        /// </summary>
        public OpenAndDiffFilesStatusForm(FileDifferAppForm fileDifferApp, FileDifferControl fileDifferControl, bool startDiffingFilesWhenShown)
        {
            InitializeComponent();
            mStartDiffingFilesWhenShown = startDiffingFilesWhenShown;

            mFileDifferApp = fileDifferApp;
            mFileDifferApp.UpdateDiffingStatus += new EventHandler<UpdateDiffingStatusEventArgs>(mFileDifferApp_UpdateDiffingStatus);

            mFileDifferControl = fileDifferControl;
            mFileDifferControl.InitialNumberOfPropertiesToDiff += new EventHandler(mFileDifferControl_InitialNumberOfPropertiesToDiff);
            mFileDifferControl.UpdateNumberOfPropertiesProcessed += new EventHandler(mFileDifferControl_UpdateNumberOfPropertiesProcessed);
            mFileDifferControl.EndDiffing += new System.EventHandler(mFileDifferControl_EndDiffing);

            // The button's current text serves as the lookup key in the COMMON_DIALOG category, so
            // the localized caption replaces the placeholder text.
            mCancelButton.Text = TSUtils.MiscUtil.RString(mFileDifferControl.Engine, "COMMON_DIALOG", mCancelButton.Text);
            Text = TSUtils.MiscUtil.RString(mFileDifferControl.Engine, "FILE_DIFFER", "DIFFING_STATUS");
            // Cancel and the progress bar stay disabled until InitialNumberOfPropertiesToDiff
            // supplies a total, since there is nothing to cancel or measure before then.
            mCancelButton.Enabled = false;
            mProgressBar.Enabled = false;
        }

        /// <summary>
        /// Update repaints invalidated regions synchronously, so the new message appears at once
        /// rather than when the message loop next gets to paint.
        /// </summary>
        void mFileDifferApp_UpdateDiffingStatus(object sender, UpdateDiffingStatusEventArgs e)
        {
            mStatusLabel.Text = e.StatusMessage;
            this.Update();
        }

        void mFileDifferControl_InitialNumberOfPropertiesToDiff(object sender, EventArgs e)
        {
            // Maximum must be set before progress arrives, because ProgressBar throws if Value
            // exceeds Maximum; with 500 properties, Value may range from 0 to 500.
            mProgressBar.Maximum = mFileDifferControl.NumberOfPropertiesToDiff;
            mCancelButton.Enabled = true;
            mProgressBar.Enabled = true;
        }

        void mFileDifferControl_UpdateNumberOfPropertiesProcessed(object sender, EventArgs e)
        {
            // NumberOfPropertiesProcessed must stay within 0..Maximum as set from
            // NumberOfPropertiesToDiff, or the assignment throws.
            mProgressBar.Value = mFileDifferControl.NumberOfPropertiesProcessed;
            this.Update();
        }

        /// <summary>
        /// Detaching every handler before Close keeps the closed form from receiving callbacks if
        /// the same app form or control raises these events again later.
        /// </summary>
        void mFileDifferControl_EndDiffing(object sender, System.EventArgs e)
        {
            mFileDifferApp.UpdateDiffingStatus -= mFileDifferApp_UpdateDiffingStatus;
            mFileDifferControl.InitialNumberOfPropertiesToDiff -= mFileDifferControl_InitialNumberOfPropertiesToDiff;
            mFileDifferControl.UpdateNumberOfPropertiesProcessed -= mFileDifferControl_UpdateNumberOfPropertiesProcessed;
            mFileDifferControl.EndDiffing -= mFileDifferControl_EndDiffing;
            this.Close();
        }

        /// <summary>
        /// Shown fires on first display, so the status label is set and repainted before DiffFiles
        /// runs; the control's progress events then drive the handlers above.
        /// </summary>
        private void OpenAndDiffFilesStatusForm_Shown(object sender, EventArgs e)
        {
            if (mStartDiffingFilesWhenShown)
            {
                mStatusLabel.Text = TSUtils.MiscUtil.RString(mFileDifferControl.Engine, "FILE_DIFFER", "CALCULATING_DIFFERENCES");
                this.Update();
                mFileDifferControl.DiffFiles(null);
            }
        }

        /// <summary>
        /// This only asks the control to cancel; the window stays open until the control raises
        /// EndDiffing.
        /// </summary>
        private void mCancelButton_Click(object sender, EventArgs e)
        {
            mFileDifferControl.CancelDiffingFiles();
        }
    }

    static class Program
    {
        /// <summary>
        /// IgnoreShared and IgnoreMinorModule are independent bits, and each auto-resolve group
        /// holds three mutually exclusive bits covered by a mask (448 and 3584). A switch clears
        /// the group's mask and then sets a single bit. For example, FilterOptions 144 (16|128)
        /// with /AutoResolveShared:Base gives 144 &amp; ~448 = 16, then 16 | 64 = 80.
        /// </summary>
        static class FileDifferFilterOptions
        {
            public const int IgnoreShared = 16;
            public const int IgnoreMinorModule = 32;
            public const int AutoResolveSharedToBase = 64;
            public const int AutoResolveSharedToFile1 = 128;
            public const int AutoResolveSharedToFile2 = 256;
            public const int AutoResolveSharedMask = AutoResolveSharedToBase | AutoResolveSharedToFile1 | AutoResolveSharedToFile2;
            public const int AutoResolveMinorModuleToBase = 512;
            public const int AutoResolveMinorModuleToFile1 = 1024;
            public const int AutoResolveMinorModuleToFile2 = 2048;
            public const int AutoResolveMinorModuleMask = AutoResolveMinorModuleToBase | AutoResolveMinorModuleToFile1 | AutoResolveMinorModuleToFile2;
        }

        /// <summary>
        /// Windows Forms and the COM-based TestStand API need a single-threaded apartment on the UI
        /// thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            EngineInitializationSettings engineInitializationSettings = new EngineInitializationSettingsClass();
            engineInitializationSettings.SetInternalStartupOption(InternalStartupOptions.SkipRootFileParsing, ApplicationLicenses.SequenceFileAPI);

            // MainEntryPoint and the raw arguments are handed to the TestStand launcher, together
            // with an application name and the error-display routine it uses for failures.
            NationalInstruments.TestStand.Utility.LaunchTestStandApplicationInNewDomain.LaunchProtected(MainEntryPoint, args, "Sequence File Explorer", 
                                                                                                        TSUtils.MiscUtil.DisplayErrorMessage, true);
        }
        static void MainEntryPoint(string[] args)
        {
            // Visual-style and text-rendering defaults must be set before any window is created,
            // or SetCompatibleTextRenderingDefault throws.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Exceptions that reach the UI thread's message loop appear in a plain error box
            // instead of the default exception dialog.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            ToolStripManager.VisualStylesEnabled = false;

            // Engine created
            NationalInstruments.TestStand.Interop.API.Engine engine = new NationalInstruments.TestStand.Interop.API.EngineClass();
            try
            {
                // If the license cannot be acquired, the catch block shows the COM error and
                // terminates the process with exit code 0, so no code after it runs.
                engine.AcquireLicense(NationalInstruments.TestStand.Interop.API.ApplicationLicenses.SequenceFileAPI, (int)NationalInstruments.TestStand.Interop.API.LicenseAcquisitionOptions.TestStandDevelopmentSystemAtRuntime);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                MessageBox.Show(ex.Message, TSUtils.MiscUtil.RString(engine, "FILE_DIFFER", "DIFFER_APP_CAPTION"));
                Win32Interop.WindowsFunction.TerminateProcess(System.Diagnostics.Process.GetCurrentProcess().Handle, 0);
            }

            // Load settings file
            string tsInstallationDir = engine.GetTestStandPath(NationalInstruments.TestStand.Interop.API.TestStandPaths.General);
            // Values read here are the defaults; the switches parsed below overwrite individual
            // properties of this same object before any form uses it.
            FileDifferSettingsFile settingsFile = new FileDifferSettingsFile(engine, tsInstallationDir + "\\FileDiffer.ini");

            // not ready to display UI yet - based on command line differ may just display a message box
            engine.PersistConfigFile = false;
            // Set UI options
            engine.StationOptions.AllowAutomaticTypeConflictResolution = settingsFile.AllowAutoTypeConflictResolveOption;
            // Applied to the engine before the first form is created.
            engine.StationOptions.FileModificationIndicatorPolicy = NationalInstruments.TestStand.Interop.API.FileModificationIndicatorPolicy.LocalFilesOnly;

            // Image initialization comes before any form or dialog that may draw TestStand icons.
            TSUtils.TSImages.Initialize(engine);

            // Initialize files to diff.
            List<string> filesToDiff = new List<string>(4);
            // An empty string means no report was requested; the check further down compares
            // against String.Empty.
            string generateReportPath = string.Empty;
            // Arguments are handled left to right with case-insensitive matching, so a later
            // switch overrides an earlier one for the same setting; "/IgnoreShared
            // /IgnoreShared:N" leaves the bit cleared.
            for (int argIndex = 0; argIndex < args.Length; argIndex++)
            {
                string commandLineArg = args[argIndex];
                if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/?")
                        || TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "-?")
                        || TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/help")
                        || TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "-help"))
                {
                    // Help shows a message and returns before any form is created, ignoring every
                    // other argument.
                    MessageBox.Show(TSUtils.MiscUtil.RString(engine, "FILE_DIFFER", "COMMAND_LINE_HELP1") + "\n" +
                        TSUtils.MiscUtil.RString(engine, "FILE_DIFFER", "COMMAND_LINE_HELP2"), TSUtils.MiscUtil.RString(engine, "FILE_DIFFER", "COMMAND_LINE_HELP_CAPTION"));
                    return;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/matchStepsByID") || TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/matchStepsByID:Y"))
                {
                    settingsFile.RequireStepIdsToMatch = true;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/matchStepsByID:N"))
                {
                    settingsFile.RequireStepIdsToMatch = false;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/noTypeMerging") || TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/TypeMerging:N"))
                {
                    settingsFile.AutomaticTypeMerging = false;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/TypeMerging:Y"))
                {
                    settingsFile.AutomaticTypeMerging = true;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/noProcessModelLoading") || TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/ProcessModelLoading:N"))
                {
                    settingsFile.LoadProcessModel = false;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/ProcessModelLoading:Y"))
                {
                    settingsFile.LoadProcessModel = true;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/noTypePaletteLoading") || TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/TypePaletteLoading:N"))
                {
                    settingsFile.LoadTypePalettes = false;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/TypePaletteLoading:Y"))
                {
                    settingsFile.LoadTypePalettes = true;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/IgnoreShared") || TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/IgnoreShared:Y"))
                {
                    settingsFile.FilterOptions |= FileDifferFilterOptions.IgnoreShared;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/IgnoreShared:N"))
                {
                    settingsFile.FilterOptions &= ~FileDifferFilterOptions.IgnoreShared;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/IgnoreMinorModule") || TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/IgnoreMinorModule:Y"))
                {
                    settingsFile.FilterOptions |= FileDifferFilterOptions.IgnoreMinorModule;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/IgnoreMinorModule:N"))
                {
                    settingsFile.FilterOptions &= ~FileDifferFilterOptions.IgnoreMinorModule;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/AutoResolveShared:Base"))
                {
                    settingsFile.FilterOptions &= ~FileDifferFilterOptions.AutoResolveSharedMask;
                    settingsFile.FilterOptions |= FileDifferFilterOptions.AutoResolveSharedToBase;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/AutoResolveShared:File1"))
                {
                    settingsFile.FilterOptions &= ~FileDifferFilterOptions.AutoResolveSharedMask;
                    settingsFile.FilterOptions |= FileDifferFilterOptions.AutoResolveSharedToFile1;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/AutoResolveShared:N"))
                {
                    settingsFile.FilterOptions &= ~FileDifferFilterOptions.AutoResolveSharedMask;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/AutoResolveShared:File2"))
                {
                    settingsFile.FilterOptions &= ~FileDifferFilterOptions.AutoResolveSharedMask;
                    settingsFile.FilterOptions |= FileDifferFilterOptions.AutoResolveSharedToFile2;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/AutoResolveMinorModule:Base"))
                {
                    settingsFile.FilterOptions &= ~FileDifferFilterOptions.AutoResolveMinorModuleMask;
                    settingsFile.FilterOptions |= FileDifferFilterOptions.AutoResolveMinorModuleToBase;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/AutoResolveMinorModule:File1"))
                {
                    settingsFile.FilterOptions &= ~FileDifferFilterOptions.AutoResolveMinorModuleMask;
                    settingsFile.FilterOptions |= FileDifferFilterOptions.AutoResolveMinorModuleToFile1;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/AutoResolveMinorModule:File2"))
                {
                    settingsFile.FilterOptions &= ~FileDifferFilterOptions.AutoResolveMinorModuleMask;
                    settingsFile.FilterOptions |= FileDifferFilterOptions.AutoResolveMinorModuleToFile2;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/AutoResolveMinorModule:N"))
                {
                    settingsFile.FilterOptions &= ~FileDifferFilterOptions.AutoResolveMinorModuleMask;
                }
                else if (TSUtils.MiscUtil.StringEqualsIgnoreCase(commandLineArg, "/GenerateReport"))
                {
                    // The pre-increment consumes the next argument as the report path, so the loop
                    // does not also treat it as a file to diff. A path with no dot gains ".xml",
                    // turning "out" into "out.xml". "out.txt" is rejected, and so is "dir.v2\out",
                    // because it already contains a dot but does not end in .xml.
                    if (++argIndex < args.Length)
                    {
                        if (!args[argIndex].Contains("."))
                            args[argIndex] += ".xml";
                        if (!args[argIndex].EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                        {
                            MessageBox.Show(TSUtils.MiscUtil.RString(engine, "FILE_DIFFER", "INVALID_REPORT_EXTENSION"), TSUtils.MiscUtil.RString(engine, "FILE_DIFFER", "COMMAND_LINE_ERROR_CAPTION"));
                            return;
                        }
                        else
                            generateReportPath = args[argIndex];
                    }
                    else
                    {
                        // /GenerateReport as the last argument has no path after it, which is a
                        // command-line error that ends the program.
                        MessageBox.Show(TSUtils.MiscUtil.RString(engine, "FILE_DIFFER", "ERROR_MISSING_REPORT_PATH"), TSUtils.MiscUtil.RString(engine, "FILE_DIFFER", "COMMAND_LINE_ERROR_CAPTION"));
                        return;
                    }
                }
                // If it's not an argument, then it must be a file to diff.
                else
                {
                    // GetFullPath resolves relative paths against the current directory; if it
                    // throws, for example on illegal characters, the raw argument is kept so the
                    // selection dialog can still show it.
                    string fileToDiff = commandLineArg;
                    try
                    {
                        fileToDiff = System.IO.Path.GetFullPath(commandLineArg);
                    }
                    catch (Exception)
                    {
                        fileToDiff = commandLineArg;
                    }

                    filesToDiff.Add(fileToDiff);
                }
            }

            bool createMainForm = true;
            // Resolve filesToDiff - use SelectFilesForm if necessary.
            bool showSelectFilesDialog = filesToDiff.Count != 2 && filesToDiff.Count != 4;
            if (!showSelectFilesDialog)
            {
                // Do the first three files exist?
                for (int fileIndex = 0; fileIndex < filesToDiff.Count; fileIndex++)
                {
                    // Only the first three paths are checked for existence, so with four paths the
                    // fourth may name a file that does not exist.
                    if (fileIndex < 3 && !System.IO.File.Exists(filesToDiff[fileIndex]))
                    {
                        showSelectFilesDialog = true;
                        break;
                    }
                }
            }
            if (showSelectFilesDialog)
            {
                // The dialog starts with whatever paths were collected. OK replaces the list with
                // the user's selection, while any other result ends the program without a main
                // form.
                using (DifferSelectFilesForm selectFilesForm = new DifferSelectFilesForm(engine, settingsFile, false, filesToDiff, -1))
                {
                    if (selectFilesForm.ShowDialog() == DialogResult.OK)
                        filesToDiff = selectFilesForm.SelectedFiles;
                    else
                        createMainForm = false;
                }
            }

            if (createMainForm)
            {
                FileDifferAppForm fileDifferApp = new FileDifferAppForm(engine, filesToDiff, settingsFile);
                // In report mode the diff and report run directly, without Application.Run, so no
                // window stays open. OpenDiffReportAfterGeneratingIt is forced to false for the
                // duration and restored once GenerateReport returns.
                if (generateReportPath != String.Empty)
                {
                    //Disable opening the report after generating it
                    bool openDiffReportAfterGeneratingIt = settingsFile.OpenDiffReportAfterGeneratingIt;
                    settingsFile.OpenDiffReportAfterGeneratingIt = false;
                    fileDifferApp.DoInitialDiff(filesToDiff);
                    fileDifferApp.GenerateReport(generateReportPath);
                    settingsFile.OpenDiffReportAfterGeneratingIt = openDiffReportAfterGeneratingIt;
                }
                else
                    Application.Run(fileDifferApp);
            }
        }

        /// <summary>
        /// Shows only the exception message with an empty caption; the application continues
        /// running after the box is dismissed.
        /// </summary>
        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
