// Replacement for the differ library's main control (FileDifferUI): files pane, differences tree, filters, diffing and merging.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using TSFileDiffer.Interop;

namespace FileDifferUI
{
    public class OpenFilesEventArgs : EventArgs
    {
        public OpenFilesEventArgs(bool reuseFiles, int fileToSelect)
        {
            ReuseFiles = reuseFiles;
            FileToSelect = fileToSelect;
        }

        public bool ReuseFiles { get; private set; }
        public int FileToSelect { get; private set; }
    }

    public class FileDifferControl : UserControl
    {
        #region Private Member Data

        private const int IgnoreShared = 16;
        private const int IgnoreMinorModule = 32;

        private ITSApplication mApplication = null;
        private FileDifferSettingsFile mSettingsFile = null;
        /// <summary>
        /// The holders of the files being diffed: the list last given to DiffFiles.
        /// </summary>
        private List<DifferFileHolder> mFileHolders = new List<DifferFileHolder>();
        private FileDiffer mFileDiffer = null;
        private bool mCancelRequested = false;
        private bool mShowingFilters = true;

        /// <summary>
        /// Paths of the expanded nodes, kept up to date by the tree's events, so that SaveLayout
        /// never touches the tree from another thread.
        /// </summary>
        private HashSet<string> mExpandedPaths = new HashSet<string>();
        private HashSet<string> mSavedLayout = null;

        private ToolStripButton mSelectFilesButton;
        private SplitContainer mSplitContainer;
        private ListBox mFilesList;
        private TreeView mTree;
        private FlowLayoutPanel mFiltersPanel;
        private CheckBox mIgnoreSharedCheckBox;
        private CheckBox mIgnoreMinorModuleCheckBox;
        private ContextMenuStrip mTreeMenu;

        #endregion Private Member Data

        #region Events

        public event EventHandler InitialNumberOfPropertiesToDiff;
        public event EventHandler UpdateNumberOfPropertiesProcessed;
        public event EventHandler EndDiffing;
        public event EventHandler CancelDiffing;
        public event EventHandler CloseMergedFile;
        public event EventHandler RediffFiles;
        public event EventHandler SaveFiles;
        public event EventHandler<OpenFilesEventArgs> OpenFiles;

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void RaiseOpenFiles(bool reuseFiles, int fileToSelect)
        {
            if (OpenFiles != null)
            {
                OpenFiles(this, new OpenFilesEventArgs(reuseFiles, fileToSelect));
            }
        }

        #endregion Events

        public FileDifferControl()
        {
            Size = new Size(932, 619);

            mSplitContainer = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            mFilesList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            mFilesList.DoubleClick += delegate { if (mFilesList.SelectedIndex >= 0) RaiseOpenFiles(false, mFilesList.SelectedIndex); };
            mTree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            mTree.AfterExpand += delegate (object sender, TreeViewEventArgs e) { lock (mExpandedPaths) mExpandedPaths.Add(e.Node.FullPath); };
            mTree.AfterCollapse += delegate (object sender, TreeViewEventArgs e) { lock (mExpandedPaths) mExpandedPaths.Remove(e.Node.FullPath); };
            mTree.NodeMouseClick += delegate (object sender, TreeNodeMouseClickEventArgs e) { mTree.SelectedNode = e.Node; };
            mSplitContainer.Panel1.Controls.Add(mFilesList);
            mSplitContainer.Panel2.Controls.Add(mTree);

            mTreeMenu = new ContextMenuStrip();
            for (int fileIndex = 0; fileIndex < 3; fileIndex++)
            {
                int sourceIndex = fileIndex;
                ToolStripItem item = mTreeMenu.Items.Add("Use " + FileLabel(fileIndex) + " (Ctrl+" + (fileIndex + 1) + ")");
                item.Click += delegate { ApplySelectedDifference(sourceIndex); };
            }
            mTreeMenu.Opening += delegate (object sender, System.ComponentModel.CancelEventArgs e)
            {
                e.Cancel = mTree.SelectedNode == null;
                mTreeMenu.Items[2].Visible = mFileHolders.Count == 3;
            };
            mTree.ContextMenuStrip = mTreeMenu;

            mIgnoreSharedCheckBox = new CheckBox { Text = "Ignore shared data", AutoSize = true };
            mIgnoreSharedCheckBox.CheckedChanged += delegate { SetFilterOption(IgnoreShared, mIgnoreSharedCheckBox.Checked); };
            mIgnoreMinorModuleCheckBox = new CheckBox { Text = "Ignore minor module data", AutoSize = true };
            mIgnoreMinorModuleCheckBox.CheckedChanged += delegate { SetFilterOption(IgnoreMinorModule, mIgnoreMinorModuleCheckBox.Checked); };
            mFiltersPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30 };
            mFiltersPanel.Controls.Add(mIgnoreSharedCheckBox);
            mFiltersPanel.Controls.Add(mIgnoreMinorModuleCheckBox);

            ToolStrip toolStrip = new ToolStrip { Dock = DockStyle.Top };
            mSelectFilesButton = new ToolStripButton("Select Files...", null, delegate { RaiseOpenFiles(false, -1); });
            mSelectFilesButton.Available = false;
            toolStrip.Items.Add(mSelectFilesButton);
            toolStrip.Items.Add(new ToolStripButton("Save", null, delegate { Raise(SaveFiles); }));
            toolStrip.Items.Add(new ToolStripButton("Rediff", null, delegate { ReDiffFiles(false); }));

            Controls.Add(mSplitContainer);
            Controls.Add(mFiltersPanel);
            Controls.Add(toolStrip);
        }

        #region Properties

        public Engine Engine { get; set; }
        public DifferFileHolder MergedFileHolder { get; set; }

        public bool ParentControlHandlesDiffingToolButton
        {
            get { return mSelectFilesButton.Available; }
            set { mSelectFilesButton.Available = value; }
        }

        public int FilesAndDiffsSplitterDistance
        {
            get { return mSplitContainer.SplitterDistance; }
            set { mSplitContainer.SplitterDistance = value; }
        }

        /// <summary>
        /// The current diff; null when nothing is diffed.
        /// </summary>
        public FileDiffer FileDiffer
        {
            get { return mFileDiffer; }
        }

        public int NumberOfPropertiesToDiff { get; private set; }
        public int NumberOfPropertiesProcessed { get; private set; }

        public int NumberOfFilesDiffed
        {
            get { return mFileDiffer == null ? 0 : mFileHolders.Count; }
        }

        /// <summary>
        /// The number of unresolved conflicts.
        /// </summary>
        public int NumberOfConflicts
        {
            get { return AllNodes().FindAll(IsUnresolvedConflict).Count; }
        }

        public bool DifferencesInTypes
        {
            get { return mFileDiffer != null && mFileDiffer.DifferencesInTypes; }
        }

        public bool ShowingFiles
        {
            get { return !mSplitContainer.Panel1Collapsed; }
        }

        public bool ShowingFilters
        {
            get { return mShowingFilters; }
        }

        public bool CanCollapseAllDifferences
        {
            get { return AllNodes().Exists(CanCollapse); }
        }

        public bool CanExpandAllDifferences
        {
            get { return AllNodes().Exists(CanExpand); }
        }

        public bool CanCollapseAllItemsUnderSelectedDifference
        {
            get { return mTree.SelectedNode != null && Subtree(mTree.SelectedNode).Exists(CanCollapse); }
        }

        public bool CanExpandAllItemsUnderSelectedDifference
        {
            get { return mTree.SelectedNode != null && Subtree(mTree.SelectedNode).Exists(CanExpand); }
        }

        #endregion Properties

        public void InitializeControl(ITSApplication application, Engine engine, FileDifferSettingsFile settingsFile)
        {
            mApplication = application;
            Engine = engine;
            mSettingsFile = settingsFile;
            mIgnoreSharedCheckBox.Checked = (settingsFile.FilterOptions & IgnoreShared) != 0;
            mIgnoreMinorModuleCheckBox.Checked = (settingsFile.FilterOptions & IgnoreMinorModule) != 0;
        }

        #region Diffing

        /// <summary>
        /// Diffs the given holders, keeping the list, or the current ones again when null. Always
        /// ends by raising EndDiffing.
        /// </summary>
        public void DiffFiles(List<DifferFileHolder> fileHolders)
        {
            if (fileHolders != null)
            {
                mFileHolders = fileHolders;
            }
            mCancelRequested = false;
            ClearDifferencesInfo();
            if (mFileHolders.Count >= 2)
            {
                if (mFileHolders.Count == 3 && MergedFileHolder != null)
                {
                    Raise(CloseMergedFile);
                }
                FileDiffer fileDiffer = new FileDiffer(mFileHolders.ConvertAll(holder => holder.FileObject), !mFileHolders.TrueForAll(holder => holder.AutomaticTypeMerge));
                NumberOfPropertiesToDiff = fileDiffer.NumberOfPropertiesToDiff;
                NumberOfPropertiesProcessed = 0;
                Raise(InitialNumberOfPropertiesToDiff);
                bool finished = fileDiffer.Diff(delegate (int processed)
                {
                    NumberOfPropertiesProcessed = processed;
                    Raise(UpdateNumberOfPropertiesProcessed);
                    Application.DoEvents();
                    return !mCancelRequested;
                });
                if (!finished)
                {
                    Raise(CancelDiffing);
                    ClearDifferencesInfo();
                    Raise(EndDiffing);
                    return;
                }
                if (fileDiffer.MergedFile != null)
                {
                    MergedFileHolder = new DifferFileHolder(mApplication, mApplication as ITSDocument, fileDiffer.MergedFile, true, true);
                }
                mFileDiffer = fileDiffer;
                FillTree();
            }
            RefreshViews(false);
            Raise(EndDiffing);
        }

        public void CancelDiffingFiles()
        {
            mCancelRequested = true;
        }

        /// <summary>
        /// true: the files are read again from disk (OpenFiles with ReuseFiles); false: the loaded
        /// files are diffed again.
        /// </summary>
        public void ReDiffFiles(bool reload)
        {
            if (reload)
            {
                RaiseOpenFiles(true, -1);
            }
            else
            {
                Raise(RediffFiles);
            }
        }

        public void SwitchSides()
        {
            if (mFileHolders.Count == 2)
            {
                mFileHolders.Reverse();
                Raise(RediffFiles);
            }
        }

        public void ClearDifferencesInfo()
        {
            mTree.Nodes.Clear();
            mFileDiffer = null;
        }

        public void CleanupForExit()
        {
            mSettingsFile.Save();
            ClearDifferencesInfo();
            mFileHolders = new List<DifferFileHolder>();
        }

        #endregion Diffing

        #region Applying Differences

        public void HandleKeyDown(KeyEventArgs e)
        {
            int sourceIndex = e.KeyCode - Keys.D1;
            if (e.Control && sourceIndex >= 0 && sourceIndex < 3)
            {
                ApplySelectedDifference(sourceIndex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Writes the source file's values of the selected difference, and of every difference
        /// under it, into the merged file, or into the other file of a two-file diff.
        /// </summary>
        private void ApplySelectedDifference(int sourceIndex)
        {
            int targetIndex = 1 - sourceIndex;
            DifferFileHolder target = MergedFileHolder ?? (sourceIndex < 2 && mFileHolders.Count == 2 ? mFileHolders[targetIndex] : null);
            if (mTree.SelectedNode == null || target == null || !target.CanModify || sourceIndex >= mFileHolders.Count)
            {
                return;
            }
            foreach (TreeNode node in Subtree(mTree.SelectedNode))
            {
                Difference difference = (Difference)node.Tag;
                if (difference.Key != null)
                {
                    target.FileObject.SetValue(difference.Section, difference.Key, difference.Values[sourceIndex]);
                    if (MergedFileHolder == null)
                    {
                        difference.Values[targetIndex] = difference.Values[sourceIndex];
                    }
                    difference.Resolved = true;
                }
            }
            RefreshViews(false);
        }

        #endregion Applying Differences

        #region Tree

        private void FillTree()
        {
            lock (mExpandedPaths)
            {
                mExpandedPaths.Clear();
            }
            foreach (Difference sectionDifference in mFileDiffer.RootDifference.Children)
            {
                TreeNode sectionNode = mTree.Nodes.Add(sectionDifference.Name);
                sectionNode.Tag = sectionDifference;
                foreach (Difference difference in sectionDifference.Children)
                {
                    sectionNode.Nodes.Add(new TreeNode { Tag = difference });
                }
            }
            foreach (TreeNode node in AllNodes())
            {
                if (node.Nodes.Count > 0 && (mSavedLayout == null || mSavedLayout.Contains(node.FullPath)))
                {
                    node.Expand();
                }
            }
        }

        /// <summary>
        /// Keeps the paths of the expanded nodes for the next diff.
        /// </summary>
        public void SaveLayout()
        {
            if (mFileDiffer != null)
            {
                lock (mExpandedPaths)
                {
                    mSavedLayout = new HashSet<string>(mExpandedPaths);
                }
            }
        }

        private string FileLabel(int fileIndex)
        {
            return fileIndex == 2 ? "Base" : "File " + (fileIndex + 1);
        }

        private string NodeText(Difference difference)
        {
            if (difference.Key == null)
            {
                return difference.Name;
            }
            string text = difference.Name + ": " + difference.Kind;
            for (int fileIndex = 0; fileIndex < difference.Values.Length; fileIndex++)
            {
                text += " | " + FileLabel(fileIndex) + ": " + (difference.Values[fileIndex] ?? "(none)");
            }
            return text + (difference.Resolved ? " [resolved]" : "");
        }

        public void RefreshViews(bool unused)
        {
            mFilesList.Items.Clear();
            foreach (DifferFileHolder holder in mFileHolders)
            {
                mFilesList.Items.Add(holder.FilePath + (holder.IsModifiedByUser ? " *" : ""));
            }
            if (MergedFileHolder != null)
            {
                mFilesList.Items.Add("Merge result: " + MergedFileHolder.FilePath + (MergedFileHolder.IsModifiedByUser ? " *" : ""));
            }
            foreach (TreeNode node in AllNodes())
            {
                node.Text = NodeText((Difference)node.Tag);
            }
        }

        private List<TreeNode> AllNodes()
        {
            List<TreeNode> nodes = new List<TreeNode>();
            foreach (TreeNode node in mTree.Nodes)
            {
                nodes.AddRange(Subtree(node));
            }
            return nodes;
        }

        /// <summary>
        /// The node and every node under it, in tree order.
        /// </summary>
        private static List<TreeNode> Subtree(TreeNode root)
        {
            List<TreeNode> nodes = new List<TreeNode> { root };
            foreach (TreeNode child in root.Nodes)
            {
                nodes.AddRange(Subtree(child));
            }
            return nodes;
        }

        private static bool CanCollapse(TreeNode node)
        {
            return node.Nodes.Count > 0 && node.IsExpanded;
        }

        private static bool CanExpand(TreeNode node)
        {
            return node.Nodes.Count > 0 && !node.IsExpanded;
        }

        private static bool IsUnresolvedConflict(TreeNode node)
        {
            Difference difference = (Difference)node.Tag;
            return difference.IsConflict && !difference.Resolved;
        }

        public void CollapseAll()
        {
            mTree.CollapseAll();
        }

        public void ExpandAll()
        {
            mTree.ExpandAll();
        }

        public void CollapseAllUnderSelectedItem()
        {
            if (mTree.SelectedNode != null)
            {
                mTree.SelectedNode.Collapse(false);
            }
        }

        public void ExpandAllUnderSelectedItem()
        {
            if (mTree.SelectedNode != null)
            {
                mTree.SelectedNode.ExpandAll();
            }
        }

        public void HideShowFiles()
        {
            mSplitContainer.Panel1Collapsed = !mSplitContainer.Panel1Collapsed;
        }

        public void HideShowFilters()
        {
            mShowingFilters = !mShowingFilters;
            mFiltersPanel.Visible = mShowingFilters;
        }

        #endregion Tree

        #region Searching

        /// <summary>
        /// Selects the next node; into false skips the nodes under the current one.
        /// </summary>
        public void FindNextDifference(bool into)
        {
            TreeNode node = mTree.SelectedNode;
            if (node == null)
            {
                SelectNode(mTree.Nodes.Count > 0 ? mTree.Nodes[0] : null);
                return;
            }
            if (into && node.Nodes.Count > 0)
            {
                SelectNode(node.Nodes[0]);
                return;
            }
            while (node != null && node.NextNode == null)
            {
                node = node.Parent;
            }
            SelectNode(node == null ? null : node.NextNode);
        }

        /// <summary>
        /// Selects the previous node; into false skips the nodes under the previous sibling.
        /// </summary>
        public void FindPreviousDifference(bool into)
        {
            TreeNode node = mTree.SelectedNode;
            TreeNode previous = node == null ? mTree.Nodes.Count > 0 ? mTree.Nodes[mTree.Nodes.Count - 1] : null : node.PrevNode;
            if (node != null && previous == null)
            {
                previous = node.Parent;
            }
            else
            {
                while (into && previous != null && previous.Nodes.Count > 0)
                {
                    previous = previous.LastNode;
                }
            }
            SelectNode(previous);
        }

        public void FindNextConflict()
        {
            List<TreeNode> nodes = AllNodes();
            int index = nodes.FindIndex(nodes.IndexOf(mTree.SelectedNode) + 1, IsUnresolvedConflict);
            SelectNode(index >= 0 ? nodes[index] : null);
        }

        public void FindPreviuosConflict()
        {
            List<TreeNode> nodes = AllNodes();
            int start = mTree.SelectedNode == null ? nodes.Count - 1 : nodes.IndexOf(mTree.SelectedNode) - 1;
            int index = start < 0 ? -1 : nodes.FindLastIndex(start, IsUnresolvedConflict);
            SelectNode(index >= 0 ? nodes[index] : null);
        }

        private void SelectNode(TreeNode node)
        {
            if (node != null)
            {
                mTree.SelectedNode = node;
                node.EnsureVisible();
            }
        }

        #endregion Searching

        #region Report and Options

        /// <summary>
        /// Writes an XML report of the files and every difference; "" asks for the path.
        /// </summary>
        public void GenerateReport(string reportPath)
        {
            if (reportPath == "")
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = "XML files (*.xml)|*.xml", DefaultExt = "xml" })
                {
                    dialog.InitialDirectory = mFileHolders.Count > 0 ? System.IO.Path.GetDirectoryName(mFileHolders[0].FilePath) : "";
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    reportPath = dialog.FileName;
                }
            }
            using (XmlWriter writer = XmlWriter.Create(reportPath, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("FileDiffReport");
                writer.WriteStartElement("Files");
                for (int fileIndex = 0; fileIndex < mFileHolders.Count; fileIndex++)
                {
                    writer.WriteStartElement("File");
                    writer.WriteAttributeString("Name", FileLabel(fileIndex));
                    writer.WriteAttributeString("Path", mFileHolders[fileIndex].FilePath);
                    writer.WriteEndElement();
                }
                if (MergedFileHolder != null)
                {
                    writer.WriteStartElement("File");
                    writer.WriteAttributeString("Name", "Merge result");
                    writer.WriteAttributeString("Path", MergedFileHolder.FilePath);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteStartElement("Differences");
                foreach (TreeNode node in AllNodes())
                {
                    Difference difference = (Difference)node.Tag;
                    if (difference.Key != null)
                    {
                        writer.WriteStartElement("Difference");
                        writer.WriteAttributeString("Path", difference.Path);
                        writer.WriteAttributeString("Kind", difference.Kind.ToString());
                        writer.WriteAttributeString("Conflict", difference.IsConflict.ToString());
                        for (int fileIndex = 0; fileIndex < difference.Values.Length; fileIndex++)
                        {
                            writer.WriteStartElement("Value");
                            writer.WriteAttributeString("File", FileLabel(fileIndex));
                            if (difference.Values[fileIndex] != null)
                            {
                                writer.WriteString(difference.Values[fileIndex]);
                            }
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            if (mSettingsFile.OpenDiffReportAfterGeneratingIt)
            {
                Process.Start(reportPath);
            }
        }

        /// <summary>
        /// Edits the settings' diff options; a change, while files are diffed, reloads and diffs them.
        /// </summary>
        public void DisplayOptionsDialog()
        {
            string[] names = { "AllowAutoTypeConflictResolveOption", "RequireStepIdsToMatch", "AutomaticTypeMerging", "LoadProcessModel", "LoadTypePalettes" };
            string[] texts = { "Allow automatic type conflict resolution", "Require step IDs to match", "Automatically merge types", "Load process model", "Load type palettes" };
            System.Reflection.PropertyInfo[] options = Array.ConvertAll(names, name => typeof(FileDifferSettingsFile).GetProperty(name));
            using (Form form = new Form { Text = "Options", ClientSize = new Size(320, 200), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent })
            {
                CheckBox[] checkBoxes = new CheckBox[names.Length];
                for (int index = 0; index < names.Length; index++)
                {
                    checkBoxes[index] = new CheckBox { Name = names[index], Text = texts[index], AutoSize = true, Location = new Point(10, 10 + index * 28) };
                    checkBoxes[index].Checked = (bool)options[index].GetValue(mSettingsFile);
                    form.Controls.Add(checkBoxes[index]);
                }
                Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 165) };
                Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 165) };
                form.Controls.AddRange(new Control[] { okButton, cancelButton });
                form.AcceptButton = okButton;
                form.CancelButton = cancelButton;
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                bool changed = false;
                for (int index = 0; index < names.Length; index++)
                {
                    changed |= (bool)options[index].GetValue(mSettingsFile) != checkBoxes[index].Checked;
                    options[index].SetValue(mSettingsFile, checkBoxes[index].Checked);
                }
                mSettingsFile.Save();
                if (changed && mFileDiffer != null)
                {
                    ReDiffFiles(true);
                }
            }
        }

        private void SetFilterOption(int flag, bool on)
        {
            if (mSettingsFile != null)
            {
                mSettingsFile.FilterOptions = on ? mSettingsFile.FilterOptions | flag : mSettingsFile.FilterOptions & ~flag;
            }
        }

        #endregion Report and Options
    }
}
