/*
 * Drives the File Differ main window end to end through Harness. Each test writes small sequence
 * files of "[Section]" and "Key = Value" lines into its temporary folder and opens or acts on them
 * in a real form. Dialogs.Answer sees and answers every modal dialog that a step raises. The test
 * then checks the window title, the difference tree's node texts, the held file objects and the
 * files written to disk. Merge and KeyDown are public because RuleTests builds on the same
 * three-way files and the same key press.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using FileDifferApp;
using Xunit;

namespace FileDiffer.Tests
{
    /// <summary>
    /// One test for each job of JOBS.md that can run here, begun behind the licence.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Raises a key press on the main window by calling the protected OnKeyDown through
        /// reflection, so the form's own key handling runs without a real keyboard message; the
        /// tests press Ctrl+1 after selecting a difference, and the saved files they check show
        /// that it copies File 1's value into File 2.
        /// </summary>
        public static void KeyDown(Harness harness, Keys keys)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(harness.Form, new object[] { new KeyEventArgs(keys) });
        }

        /// <summary>
        /// Writes the three inputs of a three-way merge and returns them with the merged file's
        /// path, which does not exist yet: A changes only in file 2 (1 to 1a), B only in file 1 (2
        /// to 2x), C in both to different values (c1 and c2 against c), and D nowhere, so the tests
        /// expect one conflict and a merge of A = 1a, B = 2x, C = c, D = d.
        /// </summary>
        public static string[] Merge(Harness harness)
        {
            string file1 = harness.Write("1.seq", "[Main]", "A = 1", "B = 2x", "C = c1", "D = d");
            string file2 = harness.Write("2.seq", "[Main]", "A = 1a", "B = 2", "C = c2", "D = d");
            string baseFile = harness.Write("base.seq", "[Main]", "A = 1", "B = 2", "C = c", "D = d");
            return new[] { file1, file2, baseFile, harness.PathOf("merged.seq") };
        }

        /// <summary>
        /// Same = 1 is equal on both sides and gives no node; every other key is listed under its
        /// section with both values, "(none)" standing for the side that lacks it, and a section
        /// found only in file 1 still appears, with its keys listed as Removed.
        /// </summary>
        [Fact]
        public void DiffTwoFilesListsEachDifferenceUnderItsSection()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Main]", "Same = 1", "Changed = old", "Removed = x", "[Other]", "Only1 = y");
                string b = harness.Write("b.seq", "[Main]", "Same = 1", "Changed = new", "Added = z");

                // An empty list means opening and diffing raised no dialog at all.
                Assert.Empty(Dialogs.Answer(() => harness.Open(a, b)));

                Assert.EndsWith(" - a.seq compared with b.seq", harness.Form.Text);
                Assert.Equal(new[] { "Main", "Changed: Changed | File 1: old | File 2: new", "Removed: Removed | File 1: x | File 2: (none)", "Added: Added | File 1: (none) | File 2: z", "Other", "Only1: Removed | File 1: y | File 2: (none)" }, harness.NodeTexts());
            }
        }

        [Fact]
        public void MergeTakesOneSidedChangesAndCountsConflicts()
        {
            using (Harness harness = new Harness())
            {
                string[] paths = Merge(harness);

                Assert.Empty(Dialogs.Answer(() => harness.Open(paths)));

                // With four paths the title carries no file names, only the application name with
                // an optional 64-bit suffix.
                Assert.Matches("^File Differ( \\(64-bit\\))?$", harness.Form.Text);
                // Only key C was changed on both sides to different values, so it is the single
                // conflict.
                Assert.Equal(1, harness.Control.NumberOfConflicts);
                Assert.Equal(paths[3], harness.Control.MergedFileHolder.FilePath);
                // The merge result stays unsaved here;
                // AMergeIsSavedOnlyAfterItsConflictsAreResolved checks that paths[3] is not on
                // disk until a save succeeds.
                Assert.True(harness.Control.MergedFileHolder.IsModifiedByUser);
                var merged = harness.Control.MergedFileHolder.FileObject;
                // C keeps its base value c because its conflict is left unresolved.
                Assert.Equal(new[] { "1a", "2x", "c", "d" }, new[] { "A", "B", "C", "D" }.Select(key => merged.GetValue("Main", key)));
            }
        }

        [Fact]
        public void AFileThatCannotBeReadIsReportedAndNothingIsHeld()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Main]", "A = 1");
                // "no separator here" has no "=", so the second file cannot be read as keys and
                // fails to load.
                string bad = harness.Write("bad.seq", "[Main]", "no separator here");

                List<string> seen = Dialogs.Answer(() => harness.Open(a, bad));

                // Two dialogs follow: first the load error naming the bad file, then the summary
                // that nothing is compared; afterwards no file is held, no differ exists and the
                // title says so.
                Assert.Equal(2, seen.Count);
                Assert.Contains(bad, seen[0]);
                Assert.Equal("File Differ: " + bad + " could not be opened, so nothing is compared.", seen[1]);
                Assert.Empty(harness.Holders);
                Assert.Null(harness.Control.FileDiffer);
                Assert.EndsWith(" - no files are being compared", harness.Form.Text);
            }
        }

        [Fact]
        public void AnErrorWhileLoadingIsShownAndNothingIsDiffed()
        {
            using (Harness harness = new Harness())
            {
                // The files are first opened and diffed without error, so that the failure below
                // hits a rediff of files already held.
                harness.Open(harness.Write("a.seq", "[Main]", "A = 1"), harness.Write("b.seq", "[Main]", "A = 2"));
                // Every diffing status update now throws, so the next rediff fails partway; the
                // checks below show that such a failure drops the held files and the differ
                // instead of keeping the previous diff.
                harness.Form.UpdateDiffingStatus += (sender, e) => { throw new InvalidOperationException("The engine failed."); };

                List<string> seen = Dialogs.Answer(() => harness.Click("mRediffToolStripMenuItem"));

                // Mono's Invoke hands the error on wrapped, so only the error box is checked.
                Assert.StartsWith("Error: ", seen.Single());
                Assert.Empty(harness.Holders);
                Assert.Null(harness.Control.FileDiffer);
                Assert.EndsWith(" - no files are being compared", harness.Form.Text);
            }
        }

        [Fact]
        public void AProtectedFileOpensWithItsPassword()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Main]", "A = 1");
                // The [Protection] section with Type ModifyWithPassword and Password pw locks the
                // file; the handler types pw into the unlock dialog's first text box and presses
                // OK.
                string locked = harness.Write("locked.seq", "[Protection]", "Type = ModifyWithPassword", "Password = pw", "[Main]", "A = 2");

                List<string> seen = Dialogs.Answer(() => harness.Open(a, locked), Dialogs.Fill("pw"));

                // The unlock prompt ends with the file's path on its own line, and it is the only
                // dialog, so a correct password raises no further message.
                Assert.Equal("Unlock File: This file is password protected. Type its password to open it:\n" + locked, seen.Single());
                Assert.Equal(2, harness.Holders.Count);
                // Holders[1] is the second path given, the locked file, now unlocked and diffed.
                Assert.False(harness.Holders[1].FileObject.Locked);
                Assert.NotNull(harness.Control.FileDiffer);
            }
        }

        [Fact]
        public void OpenOtherFilesFromTheMenuDiffsTheSelectedOnes()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Main]", "A = 1");
                string b = harness.Write("b.seq", "[Main]", "A = 2");
                string c = harness.Write("c.seq", "[Main]", "A = 3");
                harness.Open(a, b);
                string[] filled = null;

                // The handler first records what the Select Files dialog shows in its text boxes,
                // then types a and c into the first two and presses OK.
                List<string> seen = Dialogs.Answer(() => harness.Click("mOpenFileDlgToolStripMenuItem"), form =>
                {
                    filled = Harness.Find<TextBox>(form).Select(box => box.Text).ToArray();
                    Dialogs.Fill(a, c)(form);
                });

                // The dialog comes filled with the two paths now compared, and its two remaining
                // boxes are empty for this two-file diff.
                Assert.Equal(new[] { a, b, "", "" }, filled);
                // No file is modified, so choosing new files raises no other dialog, such as a
                // save prompt.
                Assert.Single(seen);
                // The new File 2 replaces b in the held files and in the title.
                Assert.Equal(c, harness.Holders[1].FilePath);
                Assert.EndsWith(" - a.seq compared with c.seq", harness.Form.Text);
            }
        }

        [Fact]
        public void TheSelectFilesButtonAndADoubleClickInTheFilesPaneOpenTheDialog()
        {
            using (Harness harness = new Harness())
            {
                harness.Open(harness.Write("a.seq", "[Main]", "A = 1"), harness.Write("b.seq", "[Main]", "A = 2"));
                ListBox files = Harness.Find<ListBox>(harness.Control).Single();
                string focused = null;

                List<string> seen = Dialogs.Answer(() =>
                {
                    // The first item of the files pane's tool strip opens the dialog, which the
                    // first handler cancels.
                    Harness.Find<ToolStrip>(harness.Control).Single().Items[0].PerformClick();
                    files.SelectedIndex = 1;
                    // OnDoubleClick is protected, so it is invoked through reflection to raise the
                    // double-click on the second entry, which is selected just above.
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(files, new object[] { EventArgs.Empty });
                }, Dialogs.Press(DialogResult.Cancel), form => { focused = form.ActiveControl.Name; Dialogs.Press(DialogResult.Cancel)(form); });

                Assert.Equal(2, seen.Count);
                // A double-click on the second entry puts focus on the dialog's control named File
                // 2.
                Assert.Equal("File 2", focused);
            }
        }

        [Fact]
        public void AnEmptyFile2IsRefusedAndTheDialogStays()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Main]", "A = 1");
                string b = harness.Write("b.seq", "[Main]", "A = 2");
                harness.Open(a, b);
                Form select = null;

                // The first handler keeps the Select Files dialog and submits it with File 2
                // empty; the second answers the refusal message, checks that the select dialog is
                // still shown, then cancels it through its DialogResult.
                List<string> seen = Dialogs.Answer(() => harness.Click("mOpenFileDlgToolStripMenuItem"),
                    form => { select = form; Dialogs.Fill(a, "")(form); },
                    box => { Dialogs.Press(DialogResult.OK)(box); Assert.True(select.Visible); select.DialogResult = DialogResult.Cancel; });

                // seen[0] is the select dialog itself and seen[1] is the refusal raised over it.
                Assert.Equal("Select Files: File 1 and File 2 must name existing files.", seen[1]);
                // Cancelling after the refusal leaves the compared files unchanged.
                Assert.Equal(b, harness.Holders[1].FilePath);
            }
        }

        [Fact]
        public void AnAppliedDifferenceIsSavedToTheOtherFile()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Main]", "A = 1", "B = same");
                string b = harness.Write("b.seq", "[Main]", "A = 2", "B = same");
                harness.Open(a, b);
                // The two calls move the selection onto the difference for A, which Ctrl+1 then
                // applies, as the saved file shows.
                harness.Control.FindNextDifference(true);
                harness.Control.FindNextDifference(true);

                KeyDown(harness, Keys.Control | Keys.D1);
                // The save items' Enabled states are set when the File menu opens, so the menu is
                // opened before they are checked.
                harness.OpenMenu("mFileToolStripMenuItem");
                Assert.True(harness.Item("mSaveFile2ToolStripMenuItem").Enabled);
                // Only file 2 received a change, so only its save item is enabled.
                Assert.False(harness.Item("mSaveFile1ToolStripMenuItem").Enabled);
                harness.Click("mSaveFile2ToolStripMenuItem");

                // Saving writes every key back, unchanged ones such as B = same included, and ends
                // the section with a blank line.
                Assert.Equal("[Main]\nA = 1\nB = same\n\n", File.ReadAllText(b));
                // A successful save clears the file's modified mark.
                Assert.False(harness.Holders[1].IsModifiedByUser);
            }
        }

        [Fact]
        public void SaveAsWritesTheNewPathAndLaterReloadsUseIt()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Main]", "A = 1");
                string b = harness.Write("b.seq", "[Main]", "A = 2");
                string copy = harness.PathOf("copy.seq");
                harness.Open(a, b);

                // The save dialog handler types copy's path and presses Save.
                Dialogs.Answer(() => harness.Click("mSaveFileAs1ToolStripMenuItem"), Dialogs.SaveAs(copy));
                // copy is rewritten on disk after Save As, so the rediff below shows A = 3 only if
                // it reads the new path.
                File.WriteAllText(copy, "[Main]\nA = 3\n");
                Dialogs.Answer(() => harness.Click("mRediffToolStripMenuItem"));

                // Save As updates both the path list that the rediff uses and the held file's
                // path.
                Assert.Equal(copy, harness.Field<List<string>>("mFilePathList")[0]);
                Assert.Equal(copy, harness.Holders[0].FilePath);
                Assert.Contains("A: Changed | File 1: 3 | File 2: 2", harness.NodeTexts());
            }
        }

        [Fact]
        public void AMergeIsSavedOnlyAfterItsConflictsAreResolved()
        {
            using (Harness harness = new Harness())
            {
                string[] paths = Merge(harness);
                harness.Open(paths);

                // With C still in conflict, Save refuses with a message and writes nothing.
                List<string> seen = Dialogs.Answer(() => harness.Click("mSaveToolStripMenuItem"));
                Assert.Equal("File Differ: The merge result cannot be saved while conflicts remain. Resolve every conflict first.", seen.Single());
                Assert.False(File.Exists(paths[3]));

                // The tree's context menu acts on the selected conflict; its second item resolves
                // C with file 2's value c2, as the saved file shows.
                harness.Control.FindNextConflict();
                harness.Tree.ContextMenuStrip.Items[1].PerformClick();
                // With no conflict left, Save raises no dialog.
                Assert.Empty(Dialogs.Answer(() => harness.Click("mSaveToolStripMenuItem")));

                // The saved merge keeps A = 1a and B = 2x from the one-sided changes and C = c2
                // from the resolution.
                Assert.Equal("[Main]\nA = 1a\nB = 2x\nC = c2\nD = d\n\n", File.ReadAllText(paths[3]));
            }
        }

        [Fact]
        public void GenerateReportListsTheFilesAndEveryDifference()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Main]", "A = 1", "B = b");
                string b = harness.Write("b.seq", "[Main]", "A = 2");
                string report = harness.PathOf("report.xml");
                harness.Open(a, b);

                // The save dialog handler names the report file, which is then read back as XML.
                Dialogs.Answer(() => harness.Click("mGenerateReportToolStripMenuItem"), Dialogs.SaveAs(report));

                XElement root = XElement.Load(report);
                // The Files element holds one child per compared file, in order, with the file's
                // path in a Path attribute.
                Assert.Equal(new[] { a, b }, root.Element("Files").Elements().Select(file => (string)file.Attribute("Path")));
                // Each difference gives its section/key path, its kind and its values in order; B
                // has no File 2 value, so its second value is empty and joining "b" and "" gives
                // "Main/B Removed b " with a trailing space.
                Assert.Equal(new[] { "Main/A Changed 1 2", "Main/B Removed b " }, root.Element("Differences").Elements().Select(difference =>
                    (string)difference.Attribute("Path") + " " + (string)difference.Attribute("Kind") + " " + string.Join(" ", difference.Elements().Select(value => value.Value))));
            }
        }
    }
}
