/*
 * Checks how the main window behaves once sequence files are loaded and diffed. Each test drives
 * it through a Harness that writes small sequence files, opens or diffs them, and clicks menu
 * items by their control names. Modal dialogs are handled by Dialogs.Answer, which runs an action
 * and answers the dialogs in the order they appear. The assertions read the list of messages it
 * returns by index, so that order matters. Each Harness sits in a using block, so it is disposed
 * when its test ends, and saved settings are checked by reading FileDiffer.ini back through
 * FileDifferSettingsFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FileDifferApp;
using FileDifferUI;
using NationalInstruments.TestStand.Interop.API;
using Xunit;

namespace FileDiffer.Tests
{
    /// <summary>
    /// The jobs of JOBS.md that act on the window once files are diffed.
    /// </summary>
    public class WindowJobTests
    {
        [Fact]
        public void OptionsAreSavedAndTurningTypeMergingOffListsTypeDifferences()
        {
            using (Harness harness = new Harness())
            {
                // The two files differ in the Point type by a z field as well as in A, so a type
                // difference exists for the option to reveal.
                string a = harness.Write("a.seq", "[Types]", "Point = x,y", "[Main]", "A = 1");
                string b = harness.Write("b.seq", "[Types]", "Point = x,y,z", "[Main]", "A = 2");
                harness.Open(a, b);
                List<string> statuses = new List<string>();
                // The handler is added after Open, so only status messages raised by the options
                // change are collected.
                harness.Form.UpdateDiffingStatus += (sender, e) => statuses.Add(e.StatusMessage);

                List<string> seen = Dialogs.Answer(() => harness.Click("mOptionsToolStripMenuItem"), form =>
                {
                    // The handler finds the single check box named AutomaticTypeMerging, clears
                    // it, and confirms the dialog with OK.
                    Harness.Find<CheckBox>(form).Single(box => box.Name == "AutomaticTypeMerging").Checked = false;
                    Dialogs.Press(DialogResult.OK)(form);
                });

                // A fresh FileDifferSettingsFile is read from disk, so this shows the option was
                // written to the ini file and not only held by the form.
                Assert.False(new FileDifferSettingsFile(harness.Engine, harness.PathOf("FileDiffer.ini")).AutomaticTypeMerging);
                Assert.Contains("Putting the type palettes away...", statuses);
                // The type-difference notice is the second message seen, after the options dialog
                // itself.
                Assert.Equal("File Differ: The files have different type definitions. They are listed because the option \"Automatically merge types\" is off.", seen[1]);
                Assert.Contains("Point: Changed | File 1: x,y | File 2: x,y,z", harness.NodeTexts());
            }
        }

        [Fact]
        public void ViewMenuTogglesPanesAndCollapsesAndExpandsTheTree()
        {
            using (Harness harness = new Harness())
            {
                harness.Open(harness.Write("a.seq", "[Main]", "A = 1"), harness.Write("b.seq", "[Main]", "A = 2"));

                // Both pane toggles start checked, so one click each turns the Files and Filters
                // panes off.
                harness.Click("mFilesToolStripMenuItem");
                harness.Click("mFiltersToolStripMenuItem");
                // The parent menu is opened before Checked or Enabled is read, because the
                // assertions expect the states as they stand when the menu drops down.
                harness.OpenMenu("mShowHideToolStripMenuItem");
                Assert.False(harness.Item("mFilesToolStripMenuItem").Checked);
                Assert.False(harness.Item("mFiltersToolStripMenuItem").Checked);

                harness.OpenMenu("mViewToolStripMenuItem");
                // Straight after the diff the tree is fully expanded, so Expand All is off,
                // Collapse All is on, and the under-item entries are off.
                Assert.False(harness.Item("mExpandAllToolStripMenuItem").Enabled);
                Assert.True(harness.Item("mCollapseAllToolStripMenuItem").Enabled);
                Assert.False(harness.Item("mCollapseAllUnderItemToolStripMenuItem").Enabled);
                harness.Click("mCollapseAllToolStripMenuItem");
                Assert.False(harness.Tree.Nodes[0].IsExpanded);

                // Selecting the first difference puts the collapsed Main node under the cursor,
                // which enables Expand All Under Item. Collapse All turns off because nothing is
                // expanded.
                harness.Control.FindNextDifference(true);
                harness.OpenMenu("mViewToolStripMenuItem");
                Assert.True(harness.Item("mExpandAllUnderItemToolStripMenuItem").Enabled);
                Assert.False(harness.Item("mCollapseAllToolStripMenuItem").Enabled);
                harness.Click("mExpandAllUnderItemToolStripMenuItem");
                Assert.True(harness.Tree.Nodes[0].IsExpanded);
            }
        }

        [Fact]
        public void RediffReloadsTheFilesAndSwitchSidesSwapsThem()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Main]", "A = 1");
                string b = harness.Write("b.seq", "[Main]", "A = 2");
                harness.Open(a, b);
                // b.seq is rewritten behind the window's back, so only a rediff can show A = 3.
                File.WriteAllText(b, "[Main]\nA = 3\n");
                // The tree is collapsed first so the check below can show that a rediff keeps the
                // expansion state.
                harness.Click("mCollapseAllToolStripMenuItem");

                harness.Click("mRediffToolStripMenuItem");
                Assert.Equal(new[] { "Main", "A: Changed | File 1: 1 | File 2: 3" }, harness.NodeTexts());
                Assert.False(harness.Tree.Nodes[0].IsExpanded);

                harness.Click("mSwitchSidesToolStripMenuItem");
                Assert.Equal(new[] { "Main", "A: Changed | File 1: 3 | File 2: 1" }, harness.NodeTexts());
                // Switching sides swaps the holders' order as well as the File 1 and File 2 values
                // in each node.
                Assert.Equal(new[] { b, a }, harness.Holders.Select(holder => holder.FilePath));
                // The caption is refreshed explicitly before Text is read.
                harness.Form.UpdateCaption();
                Assert.EndsWith(" - b.seq compared with a.seq", harness.Form.Text);
            }
        }

        [Fact]
        public void SearchMovesToTheNextAndPreviousDifferenceAndConflict()
        {
            using (Harness harness = new Harness())
            {
                // In this three-way merge, A changes only in file 1 (1x against base 1). B and C
                // change differently on both sides, so only B and C are conflicts.
                string file1 = harness.Write("1.seq", "[S1]", "A = 1x", "B = b1", "[S2]", "C = c1");
                string file2 = harness.Write("2.seq", "[S1]", "A = 1", "B = b2", "[S2]", "C = c2");
                string baseFile = harness.Write("base.seq", "[S1]", "A = 1", "B = b", "[S2]", "C = c");
                // The fourth path names the merge result, which is not written beforehand.
                harness.Open(file1, file2, baseFile, harness.PathOf("merged.seq"));
                // Text up to the first colon is taken, so "A: Changed | ..." gives "A" and a
                // section node's text is kept whole.
                Func<string> selected = () => harness.Tree.SelectedNode.Text.Split(':')[0];

                // Trace: next diff lands on S1, next-over skips S1's children to S2, and previous
                // steps back to B. Previous-over then goes to A, next conflict goes to B and then
                // C, and stays on C as no later conflict exists.
                harness.Click("mNextDiffToolStripMenuItem");
                Assert.Equal("S1", selected());
                harness.Click("mNextDiffOverToolStripMenuItem");
                Assert.Equal("S2", selected());
                harness.Click("mPreviousDiffToolStripMenuItem");
                Assert.Equal("B", selected());
                harness.Click("mPreviousDiffOverToolStripMenuItem");
                Assert.Equal("A", selected());
                harness.Click("mNextConflictToolStripMenuItem");
                Assert.Equal("B", selected());
                harness.Click("mNextConflictToolStripMenuItem");
                Assert.Equal("C", selected());
                harness.Click("mNextConflictToolStripMenuItem");
                Assert.Equal("C", selected());
                harness.Click("mPreviousConflictToolStripMenuItem");
                Assert.Equal("B", selected());
            }
        }

        [Fact]
        public void MenusFollowTheState()
        {
            using (Harness harness = new Harness())
            {
                // The Enabled states are read in the order of the names given, so each expected
                // array lines up with its name list.
                Func<string[], bool[]> enabled = names => names.Select(name => harness.Item(name).Enabled).ToArray();
                string[] file = { "mSaveToolStripMenuItem", "mSaveAsToolStripMenuItem", "mSaveFile1ToolStripMenuItem", "mSaveFileAs1ToolStripMenuItem", "mSaveFile2ToolStripMenuItem", "mSaveFileAs2ToolStripMenuItem", "mGenerateReportToolStripMenuItem" };
                string[] view = { "mRediffToolStripMenuItem", "mSwitchSidesToolStripMenuItem" };
                string[] search = { "mNextDiffToolStripMenuItem", "mPreviousDiffOverToolStripMenuItem", "mNextConflictToolStripMenuItem", "mPreviousConflictToolStripMenuItem" };
                Action openMenus = () => Array.ForEach(new[] { "mFileToolStripMenuItem", "mViewToolStripMenuItem", "mSearchToolStripMenuItem" }, harness.OpenMenu);
                // With no files, every File, View and Search entry is expected off; new bool[n] is
                // all false.
                harness.NewForm(new List<string>());
                openMenus();
                Assert.Equal(new bool[7], enabled(file));
                Assert.Equal(new bool[2], enabled(view));
                Assert.Equal(new bool[4], enabled(search));

                harness.OpenAndDiff(harness.Write("a.seq", "[Main]", "A = 1"), harness.Write("b.seq", "[Main]", "A = 2"));
                openMenus();
                // In a two-way diff only Save File As 1, Save File As 2 and the report are on.
                // Save and Save As stay off, and the conflict searches are off.
                Assert.Equal(new[] { false, false, false, true, false, true, true }, enabled(file));
                Assert.Equal(new[] { true, true }, enabled(view));
                Assert.Equal(new[] { true, true, false, false }, enabled(search));

                harness.OpenAndDiff(JobTests.Merge(harness));
                openMenus();
                // With a merge, Save and Save As turn on and the per-file saves go off. Switch
                // Sides is disabled, and all four searches are enabled.
                Assert.Equal(new[] { true, true, false, false, false, false, true }, enabled(file));
                Assert.Equal(new[] { true, false }, enabled(view));
                Assert.Equal(new[] { true, true, true, true }, enabled(search));
            }
        }

        [Fact]
        public void CancelInTheProgressDialogClosesTheFiles()
        {
            using (Harness harness = new Harness())
            {
                harness.NewForm(new List<string>());
                // On the first progress update the handler clicks the only button in the open
                // status dialog, cancelling the load part way.
                harness.Control.UpdateNumberOfPropertiesProcessed += delegate
                {
                    OpenAndDiffFilesStatusForm status = Application.OpenForms.OfType<OpenAndDiffFilesStatusForm>().Single();
                    Harness.Find<Button>(status).Single().PerformClick();
                };

                harness.OpenAndDiff(harness.Write("a.seq", "[Main]", "A = 1", "B = 1"), harness.Write("b.seq", "[Main]", "A = 2", "B = 2"));

                // After the cancel, no holder remains, the differ is cleared and the status dialog
                // is closed.
                Assert.Empty(harness.Holders);
                Assert.Null(harness.Control.FileDiffer);
                Assert.Empty(Application.OpenForms.OfType<OpenAndDiffFilesStatusForm>());
            }
        }

        [Fact]
        public void AFileChangedOnDiskIsReloadedWhenTheWindowIsActivated()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Main]", "A = 1");
                string b = harness.Write("b.seq", "[Main]", "A = 2");
                harness.NewForm(new List<string> { a, b });
                bool licenceRefused = false;
                // Showing the form brings up a dialog. The handler sets licenceRefused and presses
                // OK, and WaitFor holds the Show step until that has happened.
                Dialogs.Answer(() =>
                {
                    harness.Form.Show();
                    Harness.WaitFor(() => licenceRefused);
                }, form => { licenceRefused = true; Dialogs.Press(DialogResult.OK)(form); });
                harness.OpenAndDiff(a, b);
                File.WriteAllText(b, "[Main]\nA = 3\n");
                // The write time is moved a minute ahead so the file reads as newer than when it
                // was loaded, even if the rewrite falls in the same timestamp tick as the load.
                File.SetLastWriteTimeUtc(b, DateTime.UtcNow.AddMinutes(1));

                // Cancelling the Open dialog activates the window again. Under Mono the window manager
                // may name the active window only after the form's deferred check has run, so the
                // user's act is repeated until the reload is seen.
                Harness.WaitFor(() =>
                {
                    Dialogs.Answer(() => harness.Click("mOpenFileDlgToolStripMenuItem"), Dialogs.Press(DialogResult.Cancel));
                    // Queued window messages are pumped before the tree is checked, so a reload
                    // triggered by activation has a chance to run.
                    Application.DoEvents();
                    return harness.NodeTexts().Contains("A: Changed | File 1: 1 | File 2: 3");
                });
            }
        }

        [Fact]
        public void ClosingWarnsOfConflictsAndSavesTheWindowSize()
        {
            using (Harness harness = new Harness())
            {
                // The merge from JobTests.Merge leaves one conflict unresolved, which triggers the
                // close warning.
                harness.Open(JobTests.Merge(harness));
                harness.Form.Size = new System.Drawing.Size(700, 500);

                // Answering No to the conflict warning cancels the close, so the form must not be
                // disposed.
                List<string> seen = Dialogs.Answer(() => harness.Click("mExitToolStripMenuItem"), Dialogs.Press(DialogResult.No));
                Assert.Equal("File Differ: 1 conflict(s) are still unresolved. Close anyway?", seen.Single());
                Assert.False(harness.Form.IsDisposed);

                // Yes passes the conflict warning and No declines the save prompt, so the window
                // closes without saving the merge result.
                seen = Dialogs.Answer(() => harness.Click("mExitToolStripMenuItem"), Dialogs.Press(DialogResult.Yes), Dialogs.Press(DialogResult.No));
                Assert.Equal("Unsaved Changes: The merge result has changes. Save it before closing?", seen[1]);
                // The size set before closing is read back from the ini file.
                Assert.Equal(new System.Drawing.Size(700, 500), new FileDifferSettingsFile(harness.Engine, harness.PathOf("FileDiffer.ini")).AppSize);
            }
        }

        [Fact]
        public void HelpNamesTheFileAndTopicAndAboutShowsTheEngineVersion()
        {
            using (Harness harness = new Harness())
            {
                harness.NewForm(new List<string>());

                // All three clicks run under one Answer, so seen holds their messages in click
                // order.
                List<string> seen = Dialogs.Answer(() =>
                {
                    harness.Click("mShowTestStandHelpMenuItem");
                    harness.Click("mShowHelpMenuItem");
                    harness.Click("mAboutFileDifferMenuItem");
                });

                // The TestStand help message ends with the help file path and an empty topic.
                Assert.EndsWith("Doc\\Help\\TSHelp.chm\nTopic: ", seen[0]);
                Assert.Equal(": Help topic: 9701", seen[1]);
                // The About text is expected to end with the engine's own VersionString.
                Assert.Equal("File Differ: File Differ compares and merges sequence files.\nEngine version " + harness.Engine.VersionString, seen[2]);
            }
        }

        [Fact]
        public void HostLookUpsFindTheHeldFileByPathOrId()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Main]", "A = 1");
                string b = harness.Write("b.seq", "[Main]", "A = 2");
                harness.Open(a, b);
                DifferFileHolder second = harness.Holders[1];

                // The path is upper-cased, so a match shows that look-up by path ignores case.
                Assert.Same(second.FileObject, harness.Form.GetLoadedSequenceFile(b.ToUpperInvariant()));
                Assert.Same(second, harness.Form.GetFileHolder(b.ToUpperInvariant()));
                Assert.Same(second, harness.Form.GetFileHolder(second.FileObject.Id));
                // An unknown path and an id of -1 both give null rather than throwing.
                Assert.Null(harness.Form.GetLoadedSequenceFile(harness.PathOf("c.seq")));
                Assert.Null(harness.Form.GetFileHolder(-1));
            }
        }
    }
}
