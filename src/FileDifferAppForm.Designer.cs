namespace FileDifferApp
{
    partial class FileDifferAppForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileDifferAppForm));
            this.mFileDifferControl = new FileDifferUI.FileDifferControl();
            this.mMainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.mFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mOpenFileDlgToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mSaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mSaveFile1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mSaveFileAs1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mSaveFile2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mSaveFileAs2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mSaveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mGenerateReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mEditMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mShowHideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mFiltersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mCollapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mExpandAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mCollapseAllUnderItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mExpandAllUnderItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mRediffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mSwitchSidesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mSearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mNextDiffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mPreviousDiffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mNextDiffOverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mPreviousDiffOverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.mNextConflictToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mPreviousConflictToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mShowTestStandHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mShowHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.mAboutFileDifferMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mMainMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mFileDifferControl
            // 
            this.mFileDifferControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mFileDifferControl.Engine = null;
            this.mFileDifferControl.FilesAndDiffsSplitterDistance = 143;
            this.mFileDifferControl.Location = new System.Drawing.Point(0, 24);
            this.mFileDifferControl.MergedFileHolder = null;
            this.mFileDifferControl.Name = "mFileDifferControl";
            this.mFileDifferControl.ParentControlHandlesDiffingToolButton = false;
            this.mFileDifferControl.Size = new System.Drawing.Size(932, 619);
            this.mFileDifferControl.TabIndex = 1;
            this.mFileDifferControl.CancelDiffing += new System.EventHandler(this.mFileDifferControl_CancelDiffing);
            this.mFileDifferControl.EndDiffing += new System.EventHandler(this.mFileDifferControl_EndDiffing);
            this.mFileDifferControl.CloseMergedFile += new System.EventHandler(this.mFileDifferControl_CloseMergeFile);
            this.mFileDifferControl.RediffFiles += new System.EventHandler(this.mFileDifferControl_RediffFiles);
            this.mFileDifferControl.OpenFiles += new System.EventHandler<FileDifferUI.OpenFilesEventArgs>(this.mFileDifferControl_OpenFiles);
            this.mFileDifferControl.SaveFiles += new System.EventHandler(this.mFileDifferControl_SaveFiles);
            // 
            // mMainMenuStrip
            // 
            this.mMainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mFileToolStripMenuItem,
            this.mEditMenuToolStripMenuItem,
            this.mViewToolStripMenuItem,
            this.mSearchToolStripMenuItem,
            this.mHelpToolStripMenuItem});
            this.mMainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.mMainMenuStrip.Name = "mMainMenuStrip";
            this.mMainMenuStrip.Size = new System.Drawing.Size(932, 24);
            this.mMainMenuStrip.TabIndex = 2;
            this.mMainMenuStrip.Text = "MAIN_MENU_STRIP";
            // 
            // mFileToolStripMenuItem
            // 
            this.mFileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mOpenFileDlgToolStripMenuItem,
            this.toolStripSeparator1,
            this.mSaveToolStripMenuItem,
            this.mSaveFile1ToolStripMenuItem,
            this.mSaveFileAs1ToolStripMenuItem,
            this.mSaveFile2ToolStripMenuItem,
            this.mSaveFileAs2ToolStripMenuItem,
            this.mSaveAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.mGenerateReportToolStripMenuItem,
            this.toolStripSeparator3,
            this.mExitToolStripMenuItem});
            this.mFileToolStripMenuItem.Name = "mFileToolStripMenuItem";
            this.mFileToolStripMenuItem.Size = new System.Drawing.Size(79, 20);
            this.mFileToolStripMenuItem.Text = "FILE_MENU";
            this.mFileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.mFileToolStripMenuItem_DropDownOpening);
            // 
            // mOpenFileDlgToolStripMenuItem
            // 
            this.mOpenFileDlgToolStripMenuItem.Name = "mOpenFileDlgToolStripMenuItem";
            this.mOpenFileDlgToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
            this.mOpenFileDlgToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.mOpenFileDlgToolStripMenuItem.Text = "OPEN_FILE_DIALOG";
            this.mOpenFileDlgToolStripMenuItem.Click += new System.EventHandler(this.mOpenFileDlgToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(218, 6);
            // 
            // mSaveToolStripMenuItem
            // 
            this.mSaveToolStripMenuItem.Name = "mSaveToolStripMenuItem";
            this.mSaveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
            this.mSaveToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.mSaveToolStripMenuItem.Text = "SAVE_MERGE_FILE";
            this.mSaveToolStripMenuItem.Click += new System.EventHandler(this.mSaveToolStripMenuItem_Click);
            // 
            // mSaveFile1ToolStripMenuItem
            // 
            this.mSaveFile1ToolStripMenuItem.Name = "mSaveFile1ToolStripMenuItem";
            this.mSaveFile1ToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.mSaveFile1ToolStripMenuItem.Text = "SAVE_FILE_1";
            this.mSaveFile1ToolStripMenuItem.Click += new System.EventHandler(this.mSaveFile1ToolStripMenuItem_Click);
            // 
            // mSaveFileAs1ToolStripMenuItem
            // 
            this.mSaveFileAs1ToolStripMenuItem.Name = "mSaveFileAs1ToolStripMenuItem";
            this.mSaveFileAs1ToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.mSaveFileAs1ToolStripMenuItem.Text = "SAVE_AS_FILE_1";
            this.mSaveFileAs1ToolStripMenuItem.Click += new System.EventHandler(this.mSaveFileAs1ToolStripMenuItem_Click);
            // 
            // mSaveFile2ToolStripMenuItem
            // 
            this.mSaveFile2ToolStripMenuItem.Name = "mSaveFile2ToolStripMenuItem";
            this.mSaveFile2ToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.mSaveFile2ToolStripMenuItem.Text = "SAVE_FILE_2";
            this.mSaveFile2ToolStripMenuItem.Click += new System.EventHandler(this.mSaveFile2ToolStripMenuItem_Click);
            // 
            // mSaveFileAs2ToolStripMenuItem
            // 
            this.mSaveFileAs2ToolStripMenuItem.Name = "mSaveFileAs2ToolStripMenuItem";
            this.mSaveFileAs2ToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.mSaveFileAs2ToolStripMenuItem.Text = "SAVE_AS_FILE_2";
            this.mSaveFileAs2ToolStripMenuItem.Click += new System.EventHandler(this.mSaveFileAs2ToolStripMenuItem_Click);
            // 
            // mSaveAsToolStripMenuItem
            // 
            this.mSaveAsToolStripMenuItem.Name = "mSaveAsToolStripMenuItem";
            this.mSaveAsToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.mSaveAsToolStripMenuItem.Text = "SAVE_AS_MERGE_FILE";
            this.mSaveAsToolStripMenuItem.Click += new System.EventHandler(this.mSaveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(218, 6);
            // 
            // mGenerateReportToolStripMenuItem
            // 
            this.mGenerateReportToolStripMenuItem.Name = "mGenerateReportToolStripMenuItem";
            this.mGenerateReportToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
            this.mGenerateReportToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.mGenerateReportToolStripMenuItem.Text = "GENERATE_REPORT";
            this.mGenerateReportToolStripMenuItem.Click += new System.EventHandler(this.mGenerateReportToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(218, 6);
            // 
            // mExitToolStripMenuItem
            // 
            this.mExitToolStripMenuItem.Name = "mExitToolStripMenuItem";
            this.mExitToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.mExitToolStripMenuItem.Text = "EXIT_MENU_ITEM";
            this.mExitToolStripMenuItem.Click += new System.EventHandler(this.mExitToolStripMenuItem_Click);
            // 
            // mEditMenuToolStripMenuItem
            // 
            this.mEditMenuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mOptionsToolStripMenuItem});
            this.mEditMenuToolStripMenuItem.Name = "mEditMenuToolStripMenuItem";
            this.mEditMenuToolStripMenuItem.Size = new System.Drawing.Size(82, 20);
            this.mEditMenuToolStripMenuItem.Text = "EDIT_MENU";
            // 
            // mOptionsToolStripMenuItem
            // 
            this.mOptionsToolStripMenuItem.Name = "mOptionsToolStripMenuItem";
            this.mOptionsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control)));
            this.mOptionsToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.mOptionsToolStripMenuItem.Text = "OPTIONS";
            this.mOptionsToolStripMenuItem.Click += new System.EventHandler(this.mOptionsToolStripMenuItem_Click);
            // 
            // mViewToolStripMenuItem
            // 
            this.mViewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mShowHideToolStripMenuItem,
            this.toolStripSeparator4,
            this.mCollapseAllToolStripMenuItem,
            this.mExpandAllToolStripMenuItem,
            this.mCollapseAllUnderItemToolStripMenuItem,
            this.mExpandAllUnderItemToolStripMenuItem,
            this.toolStripSeparator5,
            this.mRediffToolStripMenuItem,
            this.mSwitchSidesToolStripMenuItem});
            this.mViewToolStripMenuItem.Name = "mViewToolStripMenuItem";
            this.mViewToolStripMenuItem.Size = new System.Drawing.Size(85, 20);
            this.mViewToolStripMenuItem.Text = "VIEW_MENU";
            this.mViewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.mViewToolStripMenuItem_DropDownOpening);
            // 
            // mShowHideToolStripMenuItem
            // 
            this.mShowHideToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mFilesToolStripMenuItem,
            this.mFiltersToolStripMenuItem});
            this.mShowHideToolStripMenuItem.Name = "mShowHideToolStripMenuItem";
            this.mShowHideToolStripMenuItem.Size = new System.Drawing.Size(288, 22);
            this.mShowHideToolStripMenuItem.Text = "SHOW_HIDE";
            this.mShowHideToolStripMenuItem.DropDownOpening += new System.EventHandler(this.mShowHideToolStripMenuItem_DropDownOpening);
            // 
            // mFilesToolStripMenuItem
            // 
            this.mFilesToolStripMenuItem.CheckOnClick = true;
            this.mFilesToolStripMenuItem.Name = "mFilesToolStripMenuItem";
            this.mFilesToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.mFilesToolStripMenuItem.Text = "FILES";
            this.mFilesToolStripMenuItem.Click += new System.EventHandler(this.mFilesToolStripMenuItem_Click);
            // 
            // mFiltersToolStripMenuItem
            // 
            this.mFiltersToolStripMenuItem.CheckOnClick = true;
            this.mFiltersToolStripMenuItem.Name = "mFiltersToolStripMenuItem";
            this.mFiltersToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.mFiltersToolStripMenuItem.Text = "FILTERS";
            this.mFiltersToolStripMenuItem.Click += new System.EventHandler(this.mFiltersToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(285, 6);
            // 
            // mCollapseAllToolStripMenuItem
            // 
            this.mCollapseAllToolStripMenuItem.Name = "mCollapseAllToolStripMenuItem";
            this.mCollapseAllToolStripMenuItem.Size = new System.Drawing.Size(288, 22);
            this.mCollapseAllToolStripMenuItem.Text = "COLLAPSE_ALL";
            this.mCollapseAllToolStripMenuItem.Click += new System.EventHandler(this.mCollapseAllToolStripMenuItem_Click);
            // 
            // mExpandAllToolStripMenuItem
            // 
            this.mExpandAllToolStripMenuItem.Name = "mExpandAllToolStripMenuItem";
            this.mExpandAllToolStripMenuItem.Size = new System.Drawing.Size(288, 22);
            this.mExpandAllToolStripMenuItem.Text = "EXPAND_ALL";
            this.mExpandAllToolStripMenuItem.Click += new System.EventHandler(this.mExpandAllToolStripMenuItem_Click);
            // 
            // mCollapseAllUnderItemToolStripMenuItem
            // 
            this.mCollapseAllUnderItemToolStripMenuItem.Name = "mCollapseAllUnderItemToolStripMenuItem";
            this.mCollapseAllUnderItemToolStripMenuItem.Size = new System.Drawing.Size(288, 22);
            this.mCollapseAllUnderItemToolStripMenuItem.Text = "COLLAPSE_ALL_UNDER_SELECTED_ITEM";
            this.mCollapseAllUnderItemToolStripMenuItem.Click += new System.EventHandler(this.mCollapseAllUnderItemToolStripMenuItem_Click);
            // 
            // mExpandAllUnderItemToolStripMenuItem
            // 
            this.mExpandAllUnderItemToolStripMenuItem.Name = "mExpandAllUnderItemToolStripMenuItem";
            this.mExpandAllUnderItemToolStripMenuItem.Size = new System.Drawing.Size(288, 22);
            this.mExpandAllUnderItemToolStripMenuItem.Text = "EXPAND_ALL_UNDER_SELECTED_ITEM";
            this.mExpandAllUnderItemToolStripMenuItem.Click += new System.EventHandler(this.mExpandAllUnderItemToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(285, 6);
            // 
            // mRediffToolStripMenuItem
            // 
            this.mRediffToolStripMenuItem.Name = "mRediffToolStripMenuItem";
            this.mRediffToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.mRediffToolStripMenuItem.Size = new System.Drawing.Size(288, 22);
            this.mRediffToolStripMenuItem.Text = "REDIFF";
            this.mRediffToolStripMenuItem.Click += new System.EventHandler(this.mRediffToolStripMenuItem_Click);
            // 
            // mSwitchSidesToolStripMenuItem
            // 
            this.mSwitchSidesToolStripMenuItem.Name = "mSwitchSidesToolStripMenuItem";
            this.mSwitchSidesToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control)));
            this.mSwitchSidesToolStripMenuItem.Size = new System.Drawing.Size(288, 22);
            this.mSwitchSidesToolStripMenuItem.Text = "SWITCH_SIDES";
            this.mSwitchSidesToolStripMenuItem.Click += new System.EventHandler(this.mSwitchSidesToolStripMenuItem_Click);
            // 
            // mSearchToolStripMenuItem
            // 
            this.mSearchToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mNextDiffToolStripMenuItem,
            this.mPreviousDiffToolStripMenuItem,
            this.mNextDiffOverToolStripMenuItem,
            this.mPreviousDiffOverToolStripMenuItem,
            this.toolStripSeparator6,
            this.mNextConflictToolStripMenuItem,
            this.mPreviousConflictToolStripMenuItem});
            this.mSearchToolStripMenuItem.Name = "mSearchToolStripMenuItem";
            this.mSearchToolStripMenuItem.Size = new System.Drawing.Size(63, 20);
            this.mSearchToolStripMenuItem.Text = "SEARCH";
            this.mSearchToolStripMenuItem.DropDownOpening += new System.EventHandler(this.mSearchToolStripMenuItem_DropDownOpening);
            // 
            // mNextDiffToolStripMenuItem
            // 
            this.mNextDiffToolStripMenuItem.Name = "mNextDiffToolStripMenuItem";
            this.mNextDiffToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.mNextDiffToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.mNextDiffToolStripMenuItem.Text = "NEXT_DIFFERENCE";
            this.mNextDiffToolStripMenuItem.Click += new System.EventHandler(this.mNextDiffToolStripMenuItem_Click);
            // 
            // mPreviousDiffToolStripMenuItem
            // 
            this.mPreviousDiffToolStripMenuItem.Name = "mPreviousDiffToolStripMenuItem";
            this.mPreviousDiffToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.mPreviousDiffToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.mPreviousDiffToolStripMenuItem.Text = "PREVIOUS_DIFFERENCE";
            this.mPreviousDiffToolStripMenuItem.Click += new System.EventHandler(this.mPreviousDiffToolStripMenuItem_Click);
            // 
            // mNextDiffOverToolStripMenuItem
            // 
            this.mNextDiffOverToolStripMenuItem.Name = "mNextDiffOverToolStripMenuItem";
            this.mNextDiffOverToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.mNextDiffOverToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.mNextDiffOverToolStripMenuItem.Text = "NEXT_DIFFERENCE_OVER";
            this.mNextDiffOverToolStripMenuItem.Click += new System.EventHandler(this.mNextDiffOverToolStripMenuItem_Click);
            // 
            // mPreviousDiffOverToolStripMenuItem
            // 
            this.mPreviousDiffOverToolStripMenuItem.Name = "mPreviousDiffOverToolStripMenuItem";
            this.mPreviousDiffOverToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.mPreviousDiffOverToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.mPreviousDiffOverToolStripMenuItem.Text = "PREVIOUS_DIFFERENCE_OVER";
            this.mPreviousDiffOverToolStripMenuItem.Click += new System.EventHandler(this.mPreviousDiffOverToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(301, 6);
            // 
            // mNextConflictToolStripMenuItem
            // 
            this.mNextConflictToolStripMenuItem.Name = "mNextConflictToolStripMenuItem";
            this.mNextConflictToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.mNextConflictToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.mNextConflictToolStripMenuItem.Text = "NEXT_CONFLICT";
            this.mNextConflictToolStripMenuItem.Click += new System.EventHandler(this.mNextConflictToolStripMenuItem_Click);
            // 
            // mPreviousConflictToolStripMenuItem
            // 
            this.mPreviousConflictToolStripMenuItem.Name = "mPreviousConflictToolStripMenuItem";
            this.mPreviousConflictToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.Control)));
            this.mPreviousConflictToolStripMenuItem.Size = new System.Drawing.Size(304, 22);
            this.mPreviousConflictToolStripMenuItem.Text = "PREVIOUS_CONFLICT";
            this.mPreviousConflictToolStripMenuItem.Click += new System.EventHandler(this.mPreviousConflictToolStripMenuItem_Click);
            // 
            // mHelpToolStripMenuItem
            // 
            this.mHelpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mShowTestStandHelpMenuItem,
            this.mShowHelpMenuItem,
            this.toolStripSeparator7,
            this.mAboutFileDifferMenuItem});
            this.mHelpToolStripMenuItem.Name = "mHelpToolStripMenuItem";
            this.mHelpToolStripMenuItem.Size = new System.Drawing.Size(86, 20);
            this.mHelpToolStripMenuItem.Text = "HELP_MENU";
            // 
            // mShowTestStandHelpMenuItem
            // 
            this.mShowTestStandHelpMenuItem.Name = "mShowTestStandHelpMenuItem";
            this.mShowTestStandHelpMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F1 | System.Windows.Forms.Keys.Control)));
            this.mShowTestStandHelpMenuItem.Size = new System.Drawing.Size(257, 22);
            this.mShowTestStandHelpMenuItem.Text = "SHOW_TESTSTAND_HELP";
            this.mShowTestStandHelpMenuItem.Click += new System.EventHandler(this.mShowTestStandHelpMenuItem_Click);
            // 
            // mShowHelpMenuItem
            // 
            this.mShowHelpMenuItem.Name = "mShowHelpMenuItem";
            this.mShowHelpMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.mShowHelpMenuItem.Size = new System.Drawing.Size(257, 22);
            this.mShowHelpMenuItem.Text = "SHOW_HELP";
            this.mShowHelpMenuItem.Click += new System.EventHandler(this.mShowHelpMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(254, 6);
            // 
            // mAboutFileDifferMenuItem
            // 
            this.mAboutFileDifferMenuItem.Name = "mAboutFileDifferMenuItem";
            this.mAboutFileDifferMenuItem.Size = new System.Drawing.Size(257, 22);
            this.mAboutFileDifferMenuItem.Text = "ABOUT_FILE_DIFFER_APP";
            this.mAboutFileDifferMenuItem.Click += new System.EventHandler(this.mAboutFileDifferMenuItem_Click);
            // 
            // FileDifferAppForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(932, 643);
            this.Controls.Add(this.mFileDifferControl);
            this.Controls.Add(this.mMainMenuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.mMainMenuStrip;
            this.Name = "FileDifferAppForm";
            this.Text = "FILE_DIFFER_APP_FORM";
            this.Activated += new System.EventHandler(this.FileDifferAppForm_Activated);
            this.Shown += new System.EventHandler(this.FileDifferAppForm_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FileDifferAppForm_KeyDown);
            this.mMainMenuStrip.ResumeLayout(false);
            this.mMainMenuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private FileDifferUI.FileDifferControl mFileDifferControl;
        private System.Windows.Forms.MenuStrip mMainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem mFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mOpenFileDlgToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mSaveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mSaveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mExitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mEditMenuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mOptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mGenerateReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mShowHideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mFiltersToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mCollapseAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mExpandAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem mRediffToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mSearchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mNextDiffToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mNextDiffOverToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mPreviousDiffToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mPreviousDiffOverToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem mNextConflictToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mPreviousConflictToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mShowTestStandHelpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mShowHelpMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem mAboutFileDifferMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mCollapseAllUnderItemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mExpandAllUnderItemToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mSwitchSidesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mSaveFile1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mSaveFileAs1ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mSaveFile2ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mSaveFileAs2ToolStripMenuItem;
    }
}
