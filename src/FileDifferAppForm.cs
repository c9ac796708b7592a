/*
 * Main window of a stand-alone differ that reads sequence files through the TestStand engine and
 * hands them to a FileDifferControl for display, merging and navigation. The constructor wires up
 * the engine, undo stack, translator and settings file and translates the menus. When the form is
 * first shown, DoInitialDiff prepares the engine and calls OpenAndDiffFiles, which loads files on
 * a BackgroundWorker while a modal status form runs, then starts the diff on the UI thread in the
 * completion handler. The holder list and merged holder are shared state read by the menus, save
 * paths and ITSApplication callbacks. Closing runs a fixed chain: save layout, warn about
 * conflicts, prompt to save, release COM file objects, drop references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Ax;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;
using TSFileDiffer.Interop;
using FileDifferUI;

namespace FileDifferApp
{
    public partial class FileDifferAppForm : System.Windows.Forms.Form, ITSApplication, ITSDocument
    {

        #region Delegates

        /// <summary>
        /// Lets ClearDifferencesInfoOnFileDifferControl re-enter itself on the UI thread through
        /// Invoke when the background worker calls it.
        /// </summary>
        private delegate void ClearDifferencesInfoDelegate();
        /// <summary>
        /// Lets OnUpdateDiffingStatus re-enter itself on the UI thread through Invoke when it is
        /// called from worker_DoWork.
        /// </summary>
        private delegate void UpdateDiffingStatusDelegate(string statusMessage);

        #endregion Delegates


        #region Private Member Data

        /// <summary>
        /// Set by the constructor and nulled by CleanupForExit, so nothing may use it after the
        /// form has finished closing.
        /// </summary>
        private Engine mEngine = null;
        /// <summary>
        /// Created from the engine in the constructor and handed out through the UndoStack property
        /// that ITSDocument requires.
        /// </summary>
        private UndoStack mUndoStack = null;
        /// <summary>
        /// Scoped to the "FILE_DIFFER" strings; every menu caption, message box text and status
        /// line in this form is looked up through it.
        /// </summary>
        private Translator mTranslator = null;

        /// <summary>
        /// Built once in the constructor so the background thread can marshal without allocating.
        /// CleanupForExit nulls it, so a worker still running after exit could not marshal.
        /// </summary>
        private ClearDifferencesInfoDelegate mClearDifferencesInfoCallback = null;
        /// <summary>
        /// Holds the worker of the most recent OpenAndDiffFiles call; its handlers are detached
        /// again in worker_RunWorkerCompleted.
        /// </summary>
        private BackgroundWorker mCurrentBackgroundWorker = null;
        private UpdateDiffingStatusDelegate mUpdateDiffingStatusCallback = null;

        /// <summary>
        /// Paths given at construction and used for the diff that starts when the form is first
        /// shown. The Save As handlers for file 1 and file 2 write the new path back into indices 0
        /// and 1.
        /// </summary>
        private List<string> mFilePathList = null;

        /// <summary>
        /// Holders for the files read by OpenSequenceFiles. It is null until the first load and
        /// afterwards only emptied, never nulled, by CloseFileHolders. Index 0 and 1 are the two
        /// diffed files in a two-file diff.
        /// </summary>
        private List<DifferFileHolder> mFilesToDiffFileHolderList = null;
        /// <summary>
        /// Taken from the control in the EndDiffing handler; when non-null, saving, prompting and
        /// menu state switch to merge mode.
        /// </summary>
        private DifferFileHolder mMergedFileHolder = null;
        /// <summary>
        /// The last path of a list with more than two entries. EndDiffing restores it onto the
        /// merged file object, and Save As of the merged file replaces it.
        /// </summary>
        private string mMergedFilePath = "";

        /// <summary>
        /// Tracks whether type palettes are currently loaded into the engine, so worker_DoWork only
        /// loads or unloads them when the setting differs from this value.
        /// </summary>
        private bool mLoadTypePalettes = false;

        /// <summary>
        /// Either passed in by the host or created from FileDiffer.ini in the constructor; it
        /// supplies window placement and the type-merging options.
        /// </summary>
        private FileDifferSettingsFile mDifferSettingsFile = null;

        /// <summary>
        /// Set after DeferredActivatedCallback shows an exception. Dismissing that message box
        /// reactivates the form, and this flag makes that one activation return early instead of
        /// possibly failing and showing the box again.
        /// </summary>
        private bool mSkipNextActivateCallbackForDisplayedException = false;

        #endregion Private Member Data


        #region UI Events

        /// <summary>
        /// Status text raised while files are closed, loaded and diffed; handlers are always called
        /// on the UI thread.
        /// </summary>
        [Category("TestStand")]
        public event System.EventHandler<UpdateDiffingStatusEventArgs> UpdateDiffingStatus;
        /// <summary>
        /// With no subscribers it returns at once without marshaling. Called from the worker
        /// thread, it re-enters itself through Invoke, which blocks the worker until the handlers
        /// have run. On the UI thread it raises the event directly.
        /// </summary>
        protected virtual void OnUpdateDiffingStatus(string statusMessage)
        {
            if (UpdateDiffingStatus != null)
            {
                if (this.InvokeRequired)
                {
                    Invoke(mUpdateDiffingStatusCallback, statusMessage);
                }
                else
                {
                    UpdateDiffingStatus.Invoke(this, new UpdateDiffingStatusEventArgs(statusMessage));
                }
            }
        }

        #endregion UI Events


        #region Constructors

        /// <summary>
        /// InitializeComponent must run first because every later step sets properties on the
        /// designer-created controls. The settings file is resolved before the window size is
        /// applied, and the control is initialized before the menus are translated.
        /// </summary>
        public FileDifferAppForm(Engine engine, List<string> initialFilePathList, FileDifferSettingsFile differSettingsFile)
        {
            InitializeComponent();

            // The File Differ sets the engine's DotNetGarbageCollectionInterval to very small value (1/10 second), which slows the Sequence Editor down.
            engine.DotNetGarbageCollectionInterval = 3000;

            mEngine = engine;
            // Only exposed through the UndoStack property; this form never pushes onto it itself.
            mUndoStack = mEngine.NewUndoStack();

            mFilePathList = initialFilePathList;

            // Must exist before the menu captions below, UpdateCaption and MessageBoxCaption are
            // used.
            mTranslator = new Translator(mEngine, "FILE_DIFFER");

            // Both marshaling delegates point back at the methods that use them, so Invoke
            // re-enters the same method on the UI thread.
            mClearDifferencesInfoCallback = new ClearDifferencesInfoDelegate(ClearDifferencesInfoOnFileDifferControl);
            mUpdateDiffingStatusCallback = new UpdateDiffingStatusDelegate(OnUpdateDiffingStatus);

            // Has to be initialized before the menu images below are looked up in
            // TSImages.ImageList.
            TSImages.Initialize(mEngine);

            mDifferSettingsFile = differSettingsFile;
            // Only a host passes a settings file; otherwise the path is built from the TestStand
            // configuration directory plus "\FileDiffer.ini".
            if (mDifferSettingsFile == null)
            {
                // The differ settings file is not provided when using the standalone version of this app
                String tsplatformStr = mEngine.GetTestStandPath(TestStandPaths.TestStandPath_Config);
                mDifferSettingsFile = new FileDifferSettingsFile(mEngine, tsplatformStr + "\\FileDiffer.ini");
            }

            // Restores the saved placement; OnResize writes the same two settings back whenever
            // the window changes.
            if (mDifferSettingsFile.AppMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }
            else
            {
                Size = mDifferSettingsFile.AppSize;
            }

            // Overrides the false value assigned in InitializeComponent before the control is
            // initialized.
            mFileDifferControl.ParentControlHandlesDiffingToolButton = true;
            // The form passes itself as the application object, so the control calls back into the
            // ITSApplication and ITSDocument members below.
            mFileDifferControl.InitializeControl(this, mEngine, mDifferSettingsFile);

            // Setup UI
            mFileToolStripMenuItem.Text = mTranslator.Translate("FILE_MENU");
            // The translation keys differ from the placeholder texts set in InitializeComponent,
            // for example "OPEN_FILE_DIALOG_MENU" replaces "OPEN_FILE_DIALOG".
            mOpenFileDlgToolStripMenuItem.Text = mTranslator.Translate("OPEN_FILE_DIALOG_MENU");
            mOpenFileDlgToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_UIControls\open_seqfile.ico"];
            // Only the starting caption and icon. mFileToolStripMenuItem_DropDownOpening rewrites
            // both each time the File menu opens, depending on whether a merged file is present.
            mSaveToolStripMenuItem.Text = mTranslator.Translate("SAVE_MODIFIED_FILES_MENU");
            mSaveToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_UIControls\file_save_all.ico"];
            mSaveAsToolStripMenuItem.Text = mTranslator.Translate("SAVE_AS_MERGE_FILE_MENU");
            mSaveAsToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\SaveAs.ico"];
            mSaveFile1ToolStripMenuItem.Text = mTranslator.Translate("SAVE_MODIFIED_FILE1_MENU");
            mSaveFile1ToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_UIControls\file_save_all.ico"];
            mSaveFileAs1ToolStripMenuItem.Text = mTranslator.Translate("SAVE_AS_FILE1_MENU");
            mSaveFileAs1ToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\SaveAs.ico"];
            mSaveFile2ToolStripMenuItem.Text = mTranslator.Translate("SAVE_MODIFIED_FILE2_MENU");
            mSaveFile2ToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_UIControls\file_save_all.ico"];
            mSaveFileAs2ToolStripMenuItem.Text = mTranslator.Translate("SAVE_AS_FILE2_MENU");
            mSaveFileAs2ToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\SaveAs.ico"];
            mGenerateReportToolStripMenuItem.Text = mTranslator.Translate("GENERATE_REPORT_MENU");
            mGenerateReportToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\Report.ico"];
            mExitToolStripMenuItem.Text = mTranslator.Translate("EXIT_MENU");
            mEditMenuToolStripMenuItem.Text = mTranslator.Translate("EDIT_MENU");
            mOptionsToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\Options.ico"];
            mOptionsToolStripMenuItem.Text = mTranslator.Translate("OPTIONS_MENU");
            mViewToolStripMenuItem.Text = mTranslator.Translate("VIEW_MENU");
            mShowHideToolStripMenuItem.Text = mTranslator.Translate("SHOW_HIDE_MENU");
            mFilesToolStripMenuItem.Text = mTranslator.Translate("FILE_LIST_MENU");
            mFiltersToolStripMenuItem.Text = mTranslator.Translate("FILTERS_TAB_MENU");
            mCollapseAllToolStripMenuItem.Text = mTranslator.Translate("COLLAPSE_ALL_MENU");
            mCollapseAllToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\Toolbars\ni_Collapse All.ico"];
            mExpandAllToolStripMenuItem.Text = mTranslator.Translate("EXPAND_ALL_MENU");
            mExpandAllToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\Toolbars\ni_Expand All.ico"];
            mCollapseAllUnderItemToolStripMenuItem.Text = mTranslator.Translate("COLLAPSE_ALL_UNDER_SELECTED_ITEM_MENU");
            mCollapseAllUnderItemToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\Toolbars\ni_Collapse One.ico"];
            mExpandAllUnderItemToolStripMenuItem.Text = mTranslator.Translate("EXPAND_ALL_UNDER_SELECTED_ITEM_MENU");
            mExpandAllUnderItemToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\Toolbars\ni_Expand One.ico"];
            // Image and text are assigned in the same way as the items above; the order of the two
            // assignments makes no difference.
            mRediffToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\Rediff.ico"];
            mRediffToolStripMenuItem.Text = mTranslator.Translate("REDIFF_SEQUENCE_FILES_MENU");
            mSwitchSidesToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\SwitchFiles.ico"];
            mSwitchSidesToolStripMenuItem.Text = mTranslator.Translate("SWITCH_SIDES_MENU");
            mSearchToolStripMenuItem.Text = mTranslator.Translate("SEARCH_MENU");
            mPreviousDiffToolStripMenuItem.Text = mTranslator.Translate("FIND_PREVIOUS_DIFFERENCE_MENU");
            mPreviousDiffToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\PreviousDiff.ico"];
            mPreviousDiffOverToolStripMenuItem.Text = mTranslator.Translate("FIND_PREVIOUS_DIFFERENCE_OVER_MENU");
            mPreviousDiffOverToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\PreviousDiffOver.ico"];
            mNextDiffToolStripMenuItem.Text = mTranslator.Translate("FIND_NEXT_DIFFERENCE_MENU");
            mNextDiffToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\NextDiff.ico"];
            mNextDiffOverToolStripMenuItem.Text = mTranslator.Translate("FIND_NEXT_DIFFERENCE_OVER_MENU");
            mNextDiffOverToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\NextDiffOver.ico"];
            mPreviousConflictToolStripMenuItem.Text = mTranslator.Translate("FIND_PREVIOUS_CONFLICT_MENU");
            mPreviousConflictToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\PreviousConflict.ico"];
            mNextConflictToolStripMenuItem.Text = mTranslator.Translate("FIND_NEXT_CONFLICT_MENU");
            mNextConflictToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_FileDiffer\NextConflict.ico"];
            mHelpToolStripMenuItem.Text = mTranslator.Translate("HELP_MENU");
            mShowTestStandHelpMenuItem.Text = mTranslator.Translate("SHOW_TESTSTAND_HELP_MENU");
            mShowTestStandHelpMenuItem.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\Toolbars\help_contents.ico"];
            mShowHelpMenuItem.Text = mTranslator.Translate("SHOW_HELP_MENU");
            mShowHelpMenuItem.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\Toolbars\help.ico"];
            mAboutFileDifferMenuItem.Text = mTranslator.Translate("ABOUT_FILE_DIFFER_APP_MENU");

            // The holder list is still null here, so the caption reads as not diffing any files.
            UpdateCaption();

            // Centers using the size or maximized state just applied from the settings file.
            CenterToScreen();
        }

        #endregion Constructors


        /// <summary>
        /// Displays UI and diffs files supplied.
        /// </summary>
        public bool DoInitialDiff(IList<string> filePathList)
        {
            // Never changed afterwards, so the method returns false on every path.
            bool userCancelled = false;
            // Any exception, including a license failure that is rethrown, ends up in one message
            // box; nothing propagates to the Shown handler.
            try
            {
                // We're not selecting files when the Sequence Editor is hosting us, ok to set these to required now
                try
                {
                    // NoPrompt means no license dialog is shown if the license cannot be acquired;
                    // the failure surfaces as a COMException instead.
                    mEngine.AcquireLicense(ApplicationLicenses.ApplicationID_SequenceEditor, (int)AcquireApplicationLicenseFlags.AcquireApplicationLicenseFlags_NoPrompt);
                    mEngine.ApplicationIsEditor = true;
                }
                catch (COMException ex)
                {
                    // We can use the File Differ while debugging inside the Sequence Editor, and attempting to acquire a new application license
                    // will fail with TS_MaximumNumberOfApplications (-17500).  Any other exception should continue to be caught.
                    if (ex.ErrorCode != -17500)
                    {
                        // Reaches the outer catch, which reports it and skips the rest of the
                        // setup and the diff.
                        throw;
                    }
                }
                // Turns off login and privilege checks so that loading and editing files here
                // raises no login prompts.
                mEngine.RequireUserLogin = false;
                mEngine.EnableUserPrivilegeChecking = false;

                // Palettes are loaded only when both settings are on. The flag records that state
                // so worker_DoWork can compare against it on later diffs.
                mLoadTypePalettes = mDifferSettingsFile.AutomaticTypeMerging && mDifferSettingsFile.LoadTypePalettes;
                if (mLoadTypePalettes)
                {
                    mEngine.LoadTypePaletteFilesEx(TypeConflictHandlerTypes.TypeConflictHandler_BuiltInTypes | TypeConflictHandlerTypes.TypeConflictHandler_UserApprovedTypes, 0);
                }

                // Returns only after the status form closes; the diff itself is started from
                // worker_RunWorkerCompleted on the UI thread.
                OpenAndDiffFiles(filePathList);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, mTranslator.Translate("DOC_TITLE_REDIFFING"));
            }
            return userCancelled;
        }


        #region Clean Up / Shut Down

        /// <summary>
        /// Called only from OnClosing once no step has cancelled the close. The control is cleaned
        /// up first, while the engine reference is still set.
        /// </summary>
        private void CleanupForExit()
        {
            mFileDifferControl.CleanupForExit();

            mClearDifferencesInfoCallback = null;
            mUpdateDiffingStatusCallback = null;

            // After this, form handlers that reach mFileDifferControl would throw, so no UI work
            // may follow this cleanup.
            mFileDifferControl = null;

            mUndoStack = null;
            mEngine = null;
        }

        #endregion Clean Up / Shut Down


        #region Files and Diffing

        /// <summary>
        /// Called both from the worker and from the UI thread. Invoke is synchronous, so when it
        /// returns the differences have been cleared on the UI thread.
        /// </summary>
        private void ClearDifferencesInfoOnFileDifferControl()
        {
            if (this.InvokeRequired)
            {
                Invoke(mClearDifferencesInfoCallback);
            }
            else
            {
                mFileDifferControl.ClearDifferencesInfo();
            }
        }


        /// <summary>
        /// The worker is started before ShowDialog so the dialog's message loop is already running
        /// while files load. ShowDialog blocks this method until the status form closes.
        /// </summary>
        private void OpenAndDiffFiles(IList<string> filePathList)
        {
            using (OpenAndDiffFilesStatusForm openAndDiffFilesForm = new OpenAndDiffFilesStatusForm(this, mFileDifferControl, false))
            {
                // Load and diff the two files in another thread so that we can display the cancel status
                mCurrentBackgroundWorker = new BackgroundWorker();
                // The worker cannot be cancelled itself; cancelling goes through the control's
                // CancelDiffing event, which closes the file holders.
                mCurrentBackgroundWorker.WorkerSupportsCancellation = false;
                mCurrentBackgroundWorker.WorkerReportsProgress = true;
                // A new worker gets fresh handlers each time, and the completion handler removes
                // them, so handlers never pile up across rediffs.
                mCurrentBackgroundWorker.DoWork += worker_DoWork;
                mCurrentBackgroundWorker.RunWorkerCompleted += worker_RunWorkerCompleted;

                // The path list reaches worker_DoWork through DoWorkEventArgs.Argument.
                mCurrentBackgroundWorker.RunWorkerAsync(filePathList);

                openAndDiffFilesForm.ShowDialog();
            }
        }


        /// <summary>
        /// Raised on the UI thread because the worker was started there. On error the exception is
        /// shown and all files are released; DiffFiles is still called with whatever the list then
        /// holds, which is empty after CloseFileHolders.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // Detaching here leaves the finished worker with no reference back to this form.
            worker.DoWork -= worker_DoWork;
            worker.RunWorkerCompleted -= worker_RunWorkerCompleted;

            // An error in the background load is shown, and the files are closed so that nothing is diffed.
            if (e.Error != null)
            {
                MiscUtil.DisplayException(mEngine, e.Error);
                ClearDifferencesInfoOnFileDifferControl();
                CloseFileHolders();
            }

            // Runs before the diff so the title already names the loaded files, or shows the
            // not-diffing caption after a failure.
            UpdateCaption();

            // Starts the diff on the UI thread with the holders opened by OpenSequenceFiles.
            mFileDifferControl.DiffFiles(mFilesToDiffFileHolderList);
        }

        /// <summary>
        /// Runs on the worker thread: close the previous files, bring type palettes in line with
        /// the settings, then open the new files. Every UI call in this chain is marshaled through
        /// Invoke.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Perform the diff
            IList<string> filePathList = e.Argument as IList<string>;

            // The closing message appears only when an earlier load exists; on the first diff the
            // list is still null.
            if (mFilesToDiffFileHolderList != null)
            {
                OnUpdateDiffingStatus(mTranslator.Translate("CLOSING_FILES"));
            }

            // Remember inner expansion setting for each difference before we clear them out.         
            mFileDifferControl.SaveLayout();

            // Have to clear the differences before closing all the file holders because it will crash TestSliceStore.DLL.
            ClearDifferencesInfoOnFileDifferControl();

            // Releases the previous COM file objects and the merged file before new ones are read,
            // so old and new files are never loaded together.
            CloseFileHolders();

            // Type merging
            if (mDifferSettingsFile.AutomaticTypeMerging)
            {
                // Acts only when the palette setting differs from the current state. For example,
                // with palettes loaded and LoadTypePalettes now false, they are unloaded and the
                // flag becomes false.
                if (mDifferSettingsFile.LoadTypePalettes != mLoadTypePalettes)
                {
                    mLoadTypePalettes = mDifferSettingsFile.LoadTypePalettes;
                    if (mLoadTypePalettes)
                    {
                        OnUpdateDiffingStatus(mTranslator.Translate("LOADING_TYPE_PALETTES"));
                        mEngine.LoadTypePaletteFilesEx(TypeConflictHandlerTypes.TypeConflictHandler_BuiltInTypes | TypeConflictHandlerTypes.TypeConflictHandler_UserApprovedTypes, 0);
                    }
                    else
                    {
                        OnUpdateDiffingStatus(mTranslator.Translate("UNLOADING_TYPE_PALETTES"));
                        mEngine.UnloadTypePaletteFiles();
                    }
                }
            }
            else
            {
                // Unload the type-palette if not automatically merging, so that all the differences in types are displayed.
                if (mLoadTypePalettes)
                {
                    // Turning off automatic merging always unloads loaded palettes, whatever
                    // LoadTypePalettes says.
                    mLoadTypePalettes = false;
                    OnUpdateDiffingStatus(mTranslator.Translate("UNLOADING_TYPE_PALETTES"));
                    mEngine.UnloadTypePaletteFiles();
                }
            }

            // Loading happens after palette handling so each file is read with the palette state
            // the settings ask for.
            OnUpdateDiffingStatus(mTranslator.Translate("LOADING_FILES"));

            // Only load sequence files
            OpenSequenceFiles(filePathList);

            // Skip status if we're only diffing types and no files were reopened.
            if (mFilesToDiffFileHolderList.Count > 0)
            {
                // The count is 0 when a file failed to open, because OpenSequenceFiles then closes
                // every holder it had added.
                OnUpdateDiffingStatus(mTranslator.Translate("CALCULATING_DIFFERENCES"));
            }
        }

        /// <summary>
        /// More than two paths means a merge: the last path is the merge target and is not opened
        /// here. Each file is read in turn; if any one fails or stays locked, every holder added so
        /// far is closed and the method returns with an empty list, so a partial set is never
        /// diffed.
        /// </summary>
        private void OpenSequenceFiles(IList<string> filePathList)
        {
            bool mergingFile = filePathList.Count > 2;
            // Two paths open both files; three paths open the first two and keep the third as the
            // merge path; four paths open three.
            int reopenFiles = mergingFile ? (filePathList.Count - 1) : filePathList.Count;

            // A new list replaces the one CloseFileHolders emptied; readers on the UI thread see
            // whichever list is current.
            mFilesToDiffFileHolderList = new List<DifferFileHolder>(reopenFiles);

            for (int fileIndex = 0; fileIndex < reopenFiles; fileIndex++)
            {
                // Merging always resolves type conflicts automatically; a plain two-file diff does
                // so only when the automatic type merging setting is on.
                bool automaticMerge = mergingFile || mDifferSettingsFile.AutomaticTypeMerging;

                bool opened = false;
                PropertyObjectFile file = null;
                // Without automatic merging the handler is Unresolved, so type conflicts stay in
                // the loaded files and show up as differences.
                TypeConflictHandlerTypes typeConflictHandlerType = automaticMerge ? TypeConflictHandlerTypes.TypeConflictHandler_BuiltInTypes | TypeConflictHandlerTypes.TypeConflictHandler_UserApprovedTypes : TypeConflictHandlerTypes.TypeConflictHandler_Unresolved;
                try
                {
                    bool cancelled;
                    // Only the InitiallyVisible load option is passed when reading each file.
                    int fileUsage = (int)LoadOptionFlags.LoadOptions_InitiallyVisible;
                    // A cancelled read counts as not opened even if a file object came back.
                    file = mEngine.ReadPropertyObjectFile(filePathList[fileIndex], out cancelled, typeConflictHandlerType, fileUsage);
                    if (cancelled)
                    {
                        file = null;
                    }
                    opened = file != null;
                }
                catch (System.Exception ex)
                {
                    // The exception is shown here and the file stays unopened, so the failure path
                    // below closes everything loaded so far.
                    MiscUtil.DisplayException(this.Engine, ex);
                }

                if (opened)
                {
                    // A file locked for modification by password needs unlocking before it can be
                    // diffed; declining the unlock dialog marks it not opened.
                    if (file.Locked && file.Protection == (int)ProtectionType.ProtectionType_ModifyWithPassword)
                    {
                        object updatedLockPassword = null;
                        string msg = mTranslator.Translate("FILE_MUST_BE_UNLOCK");
                        msg = msg + "\n" + file.Path;
                        if (!this.Engine.DisplayLockUnlockDialog("", msg, file as PropertyObject, (int)DisplayLockUnlockDialogOptions.DisplayLockUnlockOptions_Unlock, ref updatedLockPassword))
                        {
                            opened = false;
                        }
                    }

                    // The last argument is true only for a plain diff of two files and false when
                    // merging.
                    if (opened || file.Protection == (int)ProtectionType.ProtectionType_Directly)
                    {
                        // Merging services will merge and rename types that are named the same
                        // but have different characteristics, so we should ask it to merge
                        // from our Type Palette here.
                        mFilesToDiffFileHolderList.Add(new DifferFileHolder(this, this, file, automaticMerge, !mergingFile));

                        // Reset to true in case the file was added only through the Directly
                        // protection test.
                        opened = true;
                    }
                }

                // Covers a failed or cancelled read and a file left locked after the unlock
                // dialog.
                if (opened == false || file == null)
                {
                    // A file still locked means the user declined the unlock dialog, so no extra
                    // failure message is shown in that case.
                    if (file == null || (file.Locked == false))
                    {
                        MessageBox.Show(mTranslator.Translate("FAILED_TO_OPEN_FILE").Replace("%1", filePathList[fileIndex]), MessageBoxCaption, MessageBoxButtons.OK);
                    }

                    // A file that was read but not added, such as one left locked, is released too.
                    if (file != null && Marshal.IsComObject(file))
                        Marshal.FinalReleaseComObject(file);
                    // Closing already-added holders ensures the caller sees a list with Count 0
                    // instead of a partial set.
                    CloseFileHolders();
                    return;
                }
            }

            foreach (DifferFileHolder fileHolder in mFilesToDiffFileHolderList)
            {
                // Runs only after every file is loaded, so each holder records its change count
                // once loading is complete.
                fileHolder.RecordChangeCountAfterLoadingFiles();
            }

            if (mergingFile)
            {
                // Kept so the EndDiffing handler can put this path back onto the merged file
                // object the control creates.
                mMergedFilePath = filePathList[filePathList.Count - 1];
            }
        }

        /// <summary>
        /// Final-releases each file object, empties the list without nulling it, then closes the
        /// merged file. It returns true on every path.
        /// </summary>
        public bool CloseFileHolders()
        {
            if (mFilesToDiffFileHolderList != null)
            {
                for (int fileIndex = 0; fileIndex < mFilesToDiffFileHolderList.Count; fileIndex++)
                {
                    // FinalReleaseComObject drops every runtime wrapper reference, so any other
                    // .NET reference to the same file object becomes unusable after this.
                    if (Marshal.IsComObject(mFilesToDiffFileHolderList[fileIndex].FileObject))
                        Marshal.FinalReleaseComObject(mFilesToDiffFileHolderList[fileIndex].FileObject);
                    mFilesToDiffFileHolderList[fileIndex] = null;
                }
                // The list object is kept and emptied, so code that checks it for null still
                // treats files as having been loaded.
                mFilesToDiffFileHolderList.Clear();
            }

            CloseMergedFile();

            return true;
        }

        /// <summary>
        /// Detaching from the control before the release keeps the control from holding a file
        /// object that has just been released.
        /// </summary>
        private void CloseMergedFile()
        {
            if (mMergedFileHolder != null)
            {
                mFileDifferControl.MergedFileHolder = null;
                if (Marshal.IsComObject(mMergedFileHolder.FileObject))
                    Marshal.FinalReleaseComObject(mMergedFileHolder.FileObject);
                mMergedFileHolder = null;
            }
        }


        /// <summary>
        /// Reports through userCancelled whether the caller should stop closing or opening. In
        /// merge mode only the merged file is considered; otherwise the two source files are. No is
        /// treated like a completed prompt: nothing is saved and the caller continues.
        /// </summary>
        private void PromptToSaveModifiedFiles(bool aboutToSelectNewFiles, out bool userCancelled)
        {
            userCancelled = false;

            if (mMergedFileHolder == null)
            {
                // This prompt applies only to a two-file diff. Any other count, or no list when
                // the first load failed, closes without asking.
                if ((mFilesToDiffFileHolderList != null) && (mFilesToDiffFileHolderList.Count == 2) && (mFilesToDiffFileHolderList[0].IsModifiedByUser || mFilesToDiffFileHolderList[1].IsModifiedByUser))
                {
                    string saveMessage;
                    string saveCaption = mTranslator.Translate("SAVE_MODIFIED_FILES_CAPTION");

                    // The message differs only in wording between closing and opening new files;
                    // the choices and effects are the same.
                    if (aboutToSelectNewFiles == false)
                    {
                        saveMessage = mTranslator.Translate("SAVE_FILES_BEFORE_CLOSING");
                    }
                    else
                    {
                        saveMessage = mTranslator.Translate("SAVE_FILES_BEFORE_OPENING_NEW_FILES");
                    }

                    // Yes saves each modified file of the two, No continues without saving, and
                    // Cancel stops the caller.
                    DialogResult result = MessageBox.Show(saveMessage, saveCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);

                    if (result == DialogResult.Yes)
                    {
                        if (mFilesToDiffFileHolderList[0].IsModifiedByUser)
                        {
                            mFilesToDiffFileHolderList[0].Save();
                        }
                        if (mFilesToDiffFileHolderList[1].IsModifiedByUser)
                        {
                            mFilesToDiffFileHolderList[1].Save();
                        }
                    }
                    else
                    {
                        // Reached on No or Cancel; only Cancel sets userCancelled.
                        userCancelled = result == DialogResult.Cancel;
                        return;
                    }
                }
            }
            else if (mMergedFileHolder.IsModifiedByUser)
            {
                // Reached only when the merged file has unsaved changes; an unchanged merged file
                // needs no prompt.
                string mergeFileMessage;
                string mergeFileCaption = mTranslator.Translate("SAVE_MODIFIED_FILES_CAPTION");

                if (!aboutToSelectNewFiles)
                {
                    mergeFileMessage = mTranslator.Translate("SAVE_MERGE_FILE_BEFORE_CLOSING");
                }
                else
                {
                    mergeFileMessage = mTranslator.Translate("SAVE_MERGE_FILE_BEFORE_OPENING_NEW_FILES");
                }

                DialogResult mergeFileResult = MessageBox.Show(mergeFileMessage, mergeFileCaption, MessageBoxButtons.YesNoCancel);
                if (mergeFileResult == DialogResult.Yes)
                {
                    // Yes also counts as cancelled when the save fails or is refused. For example,
                    // with 2 unresolved conflicts SaveMergedFile returns false, so the close or
                    // open stops.
                    userCancelled = !SaveMergedFile();
                }
                else
                {
                    userCancelled = mergeFileResult == DialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// Builds the current path list to prefill the selection dialog, or to reopen the same
        /// files unchanged when reuseFiles is true. Nothing happens if the save prompt is cancelled
        /// or the dialog is dismissed.
        /// </summary>
        private void OpenFiles(bool reuseFiles, int fileToSelect)
        {
            bool userCancelled;
            PromptToSaveModifiedFiles(true, out userCancelled);

            if (!userCancelled)
            {
                // The merged path goes last, matching the rule in OpenSequenceFiles that a list of
                // more than two paths ends with the merge target.
                List<string> fileList = new List<string>(mFilesToDiffFileHolderList.Count + 1);
                foreach (DifferFileHolder fileHolder in mFilesToDiffFileHolderList)
                {
                    fileList.Add(fileHolder.FileObject.Path);
                }

                if (mMergedFileHolder != null)
                {
                    fileList.Add(mMergedFileHolder.FilePath);
                }

                // Reusing files skips the dialog and rediffs the same paths; otherwise the dialog
                // must return OK first.
                bool okToOpenFiles = reuseFiles;
                if (reuseFiles == false)
                {
                    using (DifferSelectFilesForm newForm = new DifferSelectFilesForm(Engine, mDifferSettingsFile, true, fileList, fileToSelect))
                    {
                        // The selection dialog is modal to this form, and only OK replaces the
                        // list with the files the user chose.
                        if (newForm.ShowDialog(this) == DialogResult.OK)
                        {
                            fileList = newForm.SelectedFiles;
                            okToOpenFiles = true;
                        }
                    }
                }

                if (okToOpenFiles)
                {
                    // Opening again releases the current files first, inside worker_DoWork.
                    OpenAndDiffFiles(fileList);
                }
            }
        }

        /// <summary>
        /// Exposed publicly so callers outside the menu can produce a report from the current diff
        /// through the control.
        /// </summary>
        public void GenerateReport(string reportPath)
        {
            mFileDifferControl.GenerateReport(reportPath);
        }

        /// <summary>
        /// Returns true when there is no merged file or it has no changes. It refuses to save while
        /// any conflict remains, and returns the holder's own result otherwise.
        /// </summary>
        private bool SaveMergedFile()
        {
            bool saveOk = true;
            if ((mMergedFileHolder != null) && mMergedFileHolder.IsModifiedByUser)
            {
                if (mFileDifferControl.NumberOfConflicts == 0)
                {
                    saveOk = mMergedFileHolder.Save();
                }
                else
                {
                    MessageBox.Show(mTranslator.Translate("CANNOT_SAVE_MERGED_FILE"), MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    saveOk = false;
                }
            }

            return saveOk;
        }

        /// <summary>
        /// In merge mode only the merged file is saved; otherwise each modified source file is
        /// saved. The result of SaveMergedFile is not used here, and the control is refreshed in
        /// both cases.
        /// </summary>
        private void SaveFiles()
        {
            if (mMergedFileHolder != null)
            {
                // Save the merged file
                SaveMergedFile();
            }
            else
            {
                // Save the two source files
                for (int fileIndex = 0; fileIndex < mFilesToDiffFileHolderList.Count; fileIndex++)
                {
                    if (mFilesToDiffFileHolderList[fileIndex].IsModifiedByUser)
                    {
                        mFilesToDiffFileHolderList[fileIndex].Save();
                    }
                }
            }
            mFileDifferControl.Refresh();
        }

        private void mFileDifferControl_CloseMergeFile(object sender, EventArgs e)
        {
            // Raised by the control; the merged holder is detached from the control and its COM
            // object released.
            CloseMergedFile();
        }

        private void mFileDifferControl_OpenFiles(object sender, OpenFilesEventArgs e)
        {
            // Forwards the control's request, with its reuse flag and file index, to the same path
            // the Open menu uses.
            OpenFiles(e.ReuseFiles, e.FileToSelect);
        }

        private void mFileDifferControl_SaveFiles(object sender, EventArgs e)
        {
            SaveFiles();
        }

        private void mFileDifferControl_RediffFiles(object sender, EventArgs e)
        {
            // Unlike OpenAndDiffFiles, no worker is started here; the status form is constructed
            // with its last argument true and shown modally.
            using (OpenAndDiffFilesStatusForm openAndDiffFilesForm = new OpenAndDiffFilesStatusForm(this, mFileDifferControl, true))
            {
                openAndDiffFilesForm.ShowDialog();
            }
        }

        private void mFileDifferControl_CancelDiffing(object sender, EventArgs e)
        {
            // The status line is updated before the holders are released, so it appears while
            // files are being closed.
            OnUpdateDiffingStatus(mTranslator.Translate("CANCEL_DIFFING_FILES"));
            CloseFileHolders();
        }

        /// <summary>
        /// Runs when the control finishes a diff. It takes over the merged holder the control
        /// created, then points that file object back at the merge path saved by OpenSequenceFiles.
        /// </summary>
        private void mFileDifferControl_EndDiffing(object sender, EventArgs e)
        {
            mMergedFileHolder = mFileDifferControl.MergedFileHolder;

            if (mMergedFileHolder != null)
            {
                // Restore original path information
                mMergedFileHolder.FileObject.Path = mMergedFilePath;
                // Set together with the restored path, before the user can save the merged file.
                mMergedFileHolder.IsMergedFileFirstSaved = true;
            }

            if (mFileDifferControl.DifferencesInTypes)
            {
                // The message names the automatic type merging option by substituting its
                // translated text for %1.
                MessageBox.Show(mTranslator.Translate("DIFFERENCES_IN_TYPES").Replace("%1", mTranslator.Translate("AUTOMATICALLY_MERGE_TYPES")), MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }


        #endregion Files and Diffing



        /// <summary>
        /// Activated can arrive while other form processing is still under way.
        /// </summary>
        private void FileDifferAppForm_Activated(object sender, EventArgs e)
        {
            // The form events ordering is goofy, so we have to queue up our refresh to run after the Activate event
            this.BeginInvoke(new EventHandler(DeferredActivatedCallback));
        }

        /// <summary>
        /// Skipped while the form is disabled or no longer the active form, for instance while a
        /// modal dialog such as the status form is open, since ShowDialog disables the owner.
        /// </summary>
        private void DeferredActivatedCallback(object sender, EventArgs e)
        {
            if (this.Enabled && this == System.Windows.Forms.Form.ActiveForm)
            {
                try
                {
                    if (mSkipNextActivateCallbackForDisplayedException)
                    {
                        mSkipNextActivateCallbackForDisplayedException = false;
                        return;
                    }

                    // Null until the first load, so reload checks and view refreshes start only
                    // once files have been opened.
                    if (mFilesToDiffFileHolderList != null)
                    {
                        // We want to load any files that are marked modified on disk every time the main window comes into focus.
                        CheckToLoadModifiedDiskFiles();
                        
                        // Refreshes the views even when no file was reloaded.
                        mFileDifferControl.RefreshViews(false);
                    }

                    UpdateCaption();
                }
                catch (Exception ex)
                {
                    // Set before the exception is shown, because dismissing the message box
                    // triggers another activation.
                    mSkipNextActivateCallbackForDisplayedException = true;
                    MiscUtil.DisplayException(mEngine, ex);
                }
            }
        }

        private void FileDifferAppForm_Shown(object sender, EventArgs e)
        {
            // Shown fires once after the window first appears, so the status form of the initial
            // diff has a visible owner.
            DoInitialDiff(mFilePathList);
        }


        #region Main Form Events

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Lazy initialization of control prevents 'OnResize' from being called on
            //  an object whose constructor has not returned.
            if (mDifferSettingsFile != null)
            {
                // Maximizing sets the flag but keeps the last normal size, so restoring the app
                // later uses that size again.
                mDifferSettingsFile.AppMaximized = (WindowState == FormWindowState.Maximized);
                if (WindowState == FormWindowState.Normal)
                {
                    mDifferSettingsFile.AppSize = this.Size;
                }
            }
        }


        /// <summary>
        /// Each step runs only if none before it cancelled: save layout, warn about unresolved
        /// conflicts, prompt to save, release files, clean up. base.OnClosing is called only when
        /// the close goes ahead, so Closing subscribers are raised only then.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Remember inner expansion setting for each difference.
            mFileDifferControl.SaveLayout();

            if (!e.Cancel)
            {
                // Display warning if we are going to exit the tool without resolving the conflicts.
                if (mFileDifferControl.NumberOfConflicts > 0)
                {
                    // The question defaults to No (Button2). For example, with 3 conflicts the
                    // text has 3 in place of %1, and answering No keeps the window open.
                    if (MessageBox.Show(mTranslator.Translate("UNRESOLVED_CONFLICTS").Replace("%1", mFileDifferControl.NumberOfConflicts.ToString()), MessageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
            }

            if (!e.Cancel)
            {
                bool userCancelled;
                PromptToSaveModifiedFiles(false, out userCancelled);
                // Only Cancel in the save prompt, or a refused save of the merged file, stops the
                // close here.
                e.Cancel = userCancelled;
            }

            if (!e.Cancel)
            {
                // CloseFileHolders returns true, so this step never cancels the close.
                if (CloseFileHolders() == false)
                {
                    e.Cancel = true;
                }
            }

            if (!e.Cancel)
            {
                // Runs last because it nulls the control and engine that every step above still
                // needs.
                CleanupForExit();
                base.OnClosing(e);
            }
        }

        #endregion Main Form Events

        #region ITSApplication Members


        public Engine Engine
        {
            get
            {
                return mEngine;
            }
        }


        public AxApplicationMgr ApplicationManager
        {
            get
            {
                // No application manager exists in this app; callers always receive null.
                return null;
            }
        }


        /// <summary>
        /// Matches FilePath case-insensitively against the opened source files only; the merged
        /// file is not searched. Returns null when nothing matches or the match is not a
        /// SequenceFile.
        /// </summary>
        public SequenceFile GetLoadedSequenceFile(string fullPath)
        {
            SequenceFile sequenceFile = null;
            for (int index = 0; index < mFilesToDiffFileHolderList.Count; index++)
            {
                if (String.Equals(mFilesToDiffFileHolderList[index].FilePath, fullPath, StringComparison.OrdinalIgnoreCase))
                {
                    sequenceFile = mFilesToDiffFileHolderList[index].FileObject as SequenceFile;
                    break;
                }
            }

            return sequenceFile;
        }



        /// <summary>
        /// Every holder is asked to reload without dialogs, and the loop goes on after the first
        /// reload so all changed files are picked up. One rediff through the status form follows if
        /// any file was reloaded.
        /// </summary>
        public void CheckToLoadModifiedDiskFiles()
        {
            bool reloadCalled = false;
            foreach (DifferFileHolder fileHolder in mFilesToDiffFileHolderList)
            {
                // ReloadOptions_DoNotShowDialog: We want no messageboxes when the apps form is activated.
                if (fileHolder.ReloadIfModifiedDiskFile(ReloadOptions.ReloadOptions_DoNotShowDialog))
                {
                    reloadCalled = true;
                }
            }

            if (reloadCalled)
            {
                using (OpenAndDiffFilesStatusForm openAndDiffFilesForm = new OpenAndDiffFilesStatusForm(this, mFileDifferControl, true))
                {
                    openAndDiffFilesForm.ShowDialog();
                }
            }
        }

        public void AddStandardClipboardMenuItems(System.Collections.ArrayList menuItems)
        {
        }


        /// <summary>
        /// Compares FileObject.Path case-insensitively against the source files only; returns null
        /// when nothing matches.
        /// </summary>
        public ITSFileHolder GetFileHolder(string fullpath)
        {
            foreach (ITSFileHolder fileHolder in mFilesToDiffFileHolderList)
            {
                if (String.Equals(fileHolder.FileObject.Path, fullpath, StringComparison.OrdinalIgnoreCase))
                {
                    return fileHolder;
                }
            }
            return null;
        }


        /// <summary>
        /// Matches on the engine file Id of each source file's object; returns null when none has
        /// that id.
        /// </summary>
        public ITSFileHolder GetFileHolder(int fileId)
        {
            foreach (ITSFileHolder fileHolder in mFilesToDiffFileHolderList)
            {
                if (fileHolder.FileObject.Id == fileId)
                {
                    return fileHolder;
                }
            }
            return null;
        }


        public ITSFileHolder WorkspaceFileHolder
        {
            // There is no workspace in this app, so callers always get null.
            get { return null; }
        }


        public void RefreshWorkspaceView(bool refreshSCCStateOnly)
        {
            //not supported
        }


        public bool AllowEditingOfReadOnlyFiles
        {
            // Always true, so editing is never blocked because a file is read-only.
            get { return true; }
        }


        public int NumberOfExecutions
        {
            // This app runs no executions, so this and the three counts below are always 0.
            get { return 0; }
        }


        public int NumberOfExecutionsRunning
        {
            get { return 0; }
        }


        public int NumberOfExecutionsPaused
        {
            get { return 0; }
        }


        public int NumberOfExecutionsStopped
        {
            get { return 0; }
        }


        public void NotifyTypeAddedOrRemoved(bool added, PropertyObject type, PropertyObjectFile file)
        {
            // Forwards to UpdateForTypeAddedOrRemoved, which has an empty body, so the
            // notification has no effect.
            UpdateForTypeAddedOrRemoved(added, type, file);
        }


        public void RefreshAllViews(object objToExcludeFromRefreshing, RefreshInfoFlags flags)
        {
            // Forwards to RefreshViews, which has an empty body, so no view is refreshed through
            // this call.
            RefreshViews(objToExcludeFromRefreshing, flags);
        }


        public String MessageBoxCaption
        {
            get
            {
                // Translated on every read; UpdateCaption and most message boxes in this form use
                // it.
                return mTranslator.Translate("DIFFER_APP_CAPTION");
            }
        }


        public void RefreshForAddUsedTypes(ITSFileHolder fileHolder)
        {
        }


        public System.Windows.Forms.Shortcut ResolveShortcut(string commandName)
        {
            // No command names are resolved to shortcuts; every call returns Shortcut.None.
            return Shortcut.None;
        }


        public Form TopLevelForm
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Whether the RefreshViews should be performed.
        /// </summary>
        public bool IgnoreUIMsg_RefreshWindows
        {
            // Always false, and the setter discards the value.
            get
            {
                return false;
            }
            set
            {
            }
        }

        public void DropFile(DragEventArgs e)
        {
            // Not supported
        }


        public void ShowSweepLoopTestVectorsTable(Step sweepLoopStep, PropertyObject record, ParameterizedInputRecordStream inputStream, ParametricSweepParametersUserControl sweepLoopParametersUserControl, TestVectorsTableLocationsDetail testVectorsTableLocationsDetail)
        {
            // Sweep-loop test vector tables cannot be shown here; any call throws.
            throw new NotSupportedException();
        }
        #endregion


        #region ITSDocument Members

        /// <summary>
        /// Starts from the translated caption, adding " (64-bit)" in a 64-bit process. A null or
        /// empty list adds the not-diffing text; two holders fill %1 and %2 with their display
        /// names; four holders use the order described below. Any other count, such as three,
        /// leaves only the base caption.
        /// </summary>
        public void UpdateCaption()
        {
            string caption = MessageBoxCaption;
            if (Environment.Is64BitProcess)
            {
                caption += " (64-bit)";
            }

            if (mFilesToDiffFileHolderList == null || mFilesToDiffFileHolderList.Count == 0)
            {
                caption = caption + " " + mTranslator.Translate("NOT_DIFFING_FILES");
            }
            else if (mFilesToDiffFileHolderList.Count == 2)
            {
                caption += mTranslator.Translate("DIFFING_TWO_FILES_CAPTION");
                // For holders named A and B, %1 becomes A and %2 becomes B in the translated
                // two-file text.
                caption = caption.Replace("%1", mFilesToDiffFileHolderList[0].DisplayName);
                caption = caption.Replace("%2", mFilesToDiffFileHolderList[1].DisplayName);
            }
            else if (mFilesToDiffFileHolderList.Count == 4)
            {
                // We're diffing and 3 way diffing a type palette file.  Show them in order of file names...2-4) 2, 3, & 4, 1) Result so that the
                //  result file is added to the file header control on the right.  Type palette files aren't MRU's and don't show up anywhere else
                //  except the file description container, which is why we avoid showing the result first.
                caption += mTranslator.Translate("DIFFING_THREE_FILES_CAPTION");
                // Holder 0 goes to %3, so the result file is named last.
                caption = caption.Replace("%1", mFilesToDiffFileHolderList[1].DisplayName);
                caption = caption.Replace("%2", mFilesToDiffFileHolderList[2].DisplayName);
                caption = caption.Replace("%3", mFilesToDiffFileHolderList[0].DisplayName);
            }

            // The caption is rebuilt from scratch on each call, so no earlier title survives.
            this.Text = caption;
        }

        public void RefreshViews(object objToExcludeFromRefreshing, RefreshInfoFlags flags)
        {
        }

        #region ITSFileHolder Members

        public ITSFileHolder FileHolder
        {
            get
            {
                // Return result file if it exists for setting the type conflict handler and caption of a new window.
                return mFilesToDiffFileHolderList[0];
            }
        }

        public List<ITSFileHolder> AllFileHolders
        {
            get
            {
                // Not supported, single document interface app.
                return null;
            }
        }

        public void UpdateForChangedType(PropertyObject type)
        {
        }

        public void UpdateForTypeAddedOrRemoved(bool added, PropertyObject type, PropertyObjectFile file)
        {
        }

        #endregion

        #region ITSDocument Members

        public UndoStack UndoStack
        {
            get { return mUndoStack; }
        }

        public void OnPathChangedBySaveAs(string originalPath)
        {
        }


        public void RefreshForFileUnlock()
        {
            // Routes through RefreshViews, which has an empty body, so unlocking a file refreshes
            // nothing here.
            RefreshViews(null, RefreshInfoFlags.RefreshInfoFlags_Structure);
        }

        #endregion

        #endregion ITSDocument Members


        #region Main Form UI Events

        private void FileDifferAppForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees key presses before the focused child and passes
            // every one to the control.
            mFileDifferControl.HandleKeyDown(e);
        }


        private void mOpenFileDlgToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // -1 is passed as the file index, the same call the control makes through its
            // OpenFiles event with its own values.
            OpenFiles(false, -1);
        }

        private void mSaveFile1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Saves only when file 1 has changes, but refreshes the control and its views in
            // either case.
            if (mFilesToDiffFileHolderList[0].IsModifiedByUser)
            {
                mFilesToDiffFileHolderList[0].Save();
            }
            mFileDifferControl.Refresh();
            mFileDifferControl.RefreshViews(false);
        }

        private void mSaveFileAs1ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // The new path is copied into mFilePathList so it stays in step with holder 0.
            mFilesToDiffFileHolderList[0].SaveAs();
            mFilePathList[0] = mFilesToDiffFileHolderList[0].FilePath;
            mFileDifferControl.RefreshViews(false);
        }

        private void mSaveFile2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same as the file 1 handler, applied to holder 1.
            if (mFilesToDiffFileHolderList[1].IsModifiedByUser)
            {
                mFilesToDiffFileHolderList[1].Save();
            }
            mFileDifferControl.Refresh();
            mFileDifferControl.RefreshViews(false);
        }

        private void mSaveFileAs2ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Keeps mFilePathList[1] in step with the path chosen for holder 1.
            mFilesToDiffFileHolderList[1].SaveAs();
            mFilePathList[1] = mFilesToDiffFileHolderList[1].FilePath;
            mFileDifferControl.RefreshViews(false);
        }

        private void mSaveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // SaveFiles already refreshes the control; the views are refreshed as well afterwards.
            SaveFiles();
            mFileDifferControl.RefreshViews(false);
        }

        private void mSaveAsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Save As of the merged file is refused while any conflict remains, like the plain
            // save.
            if (mFileDifferControl.NumberOfConflicts == 0)
            {
                mMergedFileHolder.SaveAs();
                // Stored so a later EndDiffing puts this new path back onto the merged file
                // object.
                mMergedFilePath = mMergedFileHolder.FilePath;
                mFileDifferControl.RefreshViews(false);
            }
            else
            {
                MessageBox.Show(mTranslator.Translate("CANNOT_SAVE_MERGED_FILE"), MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void mGenerateReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.GenerateReport("");
        }

        private void mExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Goes through OnClosing, so the conflict warning and save prompt apply here too.
            Close();
        }

        private void mOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.DisplayOptionsDialog();
        }

        private void mFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.HideShowFiles();
        }

        private void mFiltersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.HideShowFilters();
        }

        private void mCollapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.CollapseAll();
        }

        private void mExpandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.ExpandAll();
        }

        private void mCollapseAllUnderItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.CollapseAllUnderSelectedItem();
        }

        private void mExpandAllUnderItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.ExpandAllUnderSelectedItem();
        }

        private void mRediffToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Asks the control for the rediff with true, and the control drives it from there.
            mFileDifferControl.ReDiffFiles(true);
        }

        private void mSwitchSidesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.SwitchSides();
        }

        private void mNextDiffToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.FindNextDifference(true);
        }

        private void mNextDiffOverToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.FindNextDifference(false);
        }

        private void mPreviousDiffToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.FindPreviousDifference(true);
        }

        private void mPreviousDiffOverToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.FindPreviousDifference(false);
        }


        private void mNextConflictToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mFileDifferControl.FindNextConflict();
        }

        private void mPreviousConflictToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Conflict navigation is handed to the control, in the direction this item names.
            mFileDifferControl.FindPreviuosConflict();
        }

        private void mShowTestStandHelpMenuItem_Click(object sender, EventArgs e)
        {
            // Built from the TestStand installation directory plus the relative path of the help
            // file.
            String helpPath = Engine.GetTestStandPath(TestStandPaths.TestStandPath_TestStand) + "\\Doc\\Help\\TSHelp.chm";
            Engine.DisplayHelpFile("", helpPath, "", "", "", "");
        }

        private void mShowHelpMenuItem_Click(object sender, EventArgs e)
        {
            // Opens a fixed help topic through the TestStand help manager.
            TSHelpManager.DisplayHelpTopic(Engine, 9701);
        }

        private void mAboutFileDifferMenuItem_Click(object sender, EventArgs e)
        {
            // %1 in the about text is replaced by the engine version string.
            MessageBox.Show(mTranslator.Translate("ABOUT_DIALOG_TEXT").Replace("%1", Engine.VersionString), MessageBoxCaption);
        }


        /// <summary>
        /// Recomputed each time the File menu opens. With no diff, every save item and the report
        /// item are disabled. Merge mode enables the merge Save only when the merged file has
        /// changes and disables the per-file items. Two files enable each per-file save when that
        /// file has changes, always allow per-file Save As, and disable the merge Save As. Any
        /// other count disables everything, including the report. Open and Exit are never touched
        /// here.
        /// </summary>
        private void mFileToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            bool anyFilesDiffed = mFileDifferControl.FileDiffer != null;
            mSaveToolStripMenuItem.Enabled = anyFilesDiffed;
            mSaveAsToolStripMenuItem.Enabled = anyFilesDiffed;
            mSaveFile1ToolStripMenuItem.Enabled = anyFilesDiffed;
            mSaveFileAs1ToolStripMenuItem.Enabled = anyFilesDiffed;
            mSaveFile2ToolStripMenuItem.Enabled = anyFilesDiffed;
            mSaveFileAs2ToolStripMenuItem.Enabled = anyFilesDiffed;
            mGenerateReportToolStripMenuItem.Enabled = anyFilesDiffed;

            if (anyFilesDiffed)
            {
                if (mMergedFileHolder != null)
                {
                    mSaveToolStripMenuItem.Enabled = mMergedFileHolder.IsModifiedByUser;
                    // The caption and icon switch to the single-file merge variant; the two-file
                    // branch below switches them back.
                    mSaveToolStripMenuItem.Text = mTranslator.Translate("SAVE_MERGE_FILE_MENU");
                    mSaveToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_UIControls\file_save.ico"];
                    mSaveFile1ToolStripMenuItem.Enabled = false;
                    mSaveFileAs1ToolStripMenuItem.Enabled = false;
                    mSaveFile2ToolStripMenuItem.Enabled = false;
                    mSaveFileAs2ToolStripMenuItem.Enabled = false;
                }
                else
                {
                    // Per-file items address holders 0 and 1, so they are offered only for exactly
                    // two files.
                    if (mFilesToDiffFileHolderList.Count == 2)
                    {
                        mSaveToolStripMenuItem.Enabled = mFilesToDiffFileHolderList[0].IsModifiedByUser || mFilesToDiffFileHolderList[1].IsModifiedByUser;
                        mSaveToolStripMenuItem.Text = mTranslator.Translate("SAVE_MODIFIED_FILES_MENU");
                        mSaveToolStripMenuItem.Image = TSImages.ImageList.Images[@"NI_UIControls\file_save_all.ico"];
                        mSaveAsToolStripMenuItem.Enabled = false;
                        mSaveFile1ToolStripMenuItem.Enabled = mFilesToDiffFileHolderList[0].IsModifiedByUser;
                        mSaveFileAs1ToolStripMenuItem.Enabled = true;
                        mSaveFile2ToolStripMenuItem.Enabled = mFilesToDiffFileHolderList[1].IsModifiedByUser;
                        mSaveFileAs2ToolStripMenuItem.Enabled = true;
                    }
                    else
                    {
                        mSaveAsToolStripMenuItem.Enabled = false;
                        mSaveToolStripMenuItem.Enabled = false;
                        mSaveFile1ToolStripMenuItem.Enabled = false;
                        mSaveFileAs1ToolStripMenuItem.Enabled = false;
                        mSaveFile2ToolStripMenuItem.Enabled = false;
                        mSaveFileAs2ToolStripMenuItem.Enabled = false;
                        mGenerateReportToolStripMenuItem.Enabled = false;
                    }
                }
            }
        }

        private void mViewToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Each item's state comes from the matching query on the control at the moment the
            // menu opens.
            mExpandAllToolStripMenuItem.Enabled = mFileDifferControl.CanExpandAllDifferences;
            mCollapseAllToolStripMenuItem.Enabled = mFileDifferControl.CanCollapseAllDifferences;
            mExpandAllUnderItemToolStripMenuItem.Enabled = mFileDifferControl.CanExpandAllItemsUnderSelectedDifference;
            mCollapseAllUnderItemToolStripMenuItem.Enabled = mFileDifferControl.CanCollapseAllItemsUnderSelectedDifference;
            mRediffToolStripMenuItem.Enabled = (mFileDifferControl.FileDiffer != null);
            // Sides can be switched only when exactly two files are diffed.
            mSwitchSidesToolStripMenuItem.Enabled = (mFileDifferControl.NumberOfFilesDiffed == 2);
        }

        private void mShowHideToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Both items have CheckOnClick set, so their checks are reset from the control's real
            // state each time the submenu opens.
            mFilesToolStripMenuItem.Checked = mFileDifferControl.ShowingFiles;
            mFiltersToolStripMenuItem.Checked = mFileDifferControl.ShowingFilters;
        }

        private void mSearchToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Difference navigation is enabled only when a diff exists and the root difference has
            // children with individual differences; conflict navigation only when at least one
            // conflict remains.
            bool hasDifferences = mFileDifferControl.FileDiffer != null && mFileDifferControl.FileDiffer.RootDifference.ChildrenHaveIndividualDifferences;
            mNextDiffOverToolStripMenuItem.Enabled = hasDifferences;
            mNextDiffToolStripMenuItem.Enabled = hasDifferences;
            mPreviousDiffOverToolStripMenuItem.Enabled = hasDifferences;
            mPreviousDiffToolStripMenuItem.Enabled = hasDifferences;
            mNextConflictToolStripMenuItem.Enabled = mFileDifferControl.NumberOfConflicts > 0;
            mPreviousConflictToolStripMenuItem.Enabled = mFileDifferControl.NumberOfConflicts > 0;
        }

        #endregion Main Form UI Events
    }
}
