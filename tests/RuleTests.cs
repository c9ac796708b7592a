/*
 * Checks the rules beneath the jobs with the same Harness and Dialogs helpers. ModifiedDiff yields
 * a window whose file 2 holds an unsaved applied change, and the save-prompt tests answer it in
 * each way. The other tests open locked, merge and [Types] files and check what is held, merged or
 * listed. Disposing each harness deletes its folder and fails the test if a dialog stayed open.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FileDiffer.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: save prompts, declined unlocks, the merge and the [Types] rule.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Returns a harness that the caller must dispose: b.seq still says A = 2 on disk while the
        /// held file 2 has A = 1 from Ctrl+1, so file 2 is modified and closing or opening other
        /// files prompts.
        /// </summary>
        private static Harness ModifiedDiff(out string a, out string b)
        {
            Harness harness = new Harness();
            a = harness.Write("a.seq", "[Main]", "A = 1");
            b = harness.Write("b.seq", "[Main]", "A = 2");
            harness.Open(a, b);
            harness.Control.FindNextDifference(true);
            harness.Control.FindNextDifference(true);
            JobTests.KeyDown(harness, Keys.Control | Keys.D1);
            return harness;
        }

        /// <summary>
        /// Yes saves file 2, so the disk gets A = 1, and closes; No closes and leaves A = 2 on
        /// disk; Cancel neither saves nor closes.
        /// </summary>
        [Theory]
        [InlineData(DialogResult.Yes, "1", true)]
        [InlineData(DialogResult.No, "2", true)]
        [InlineData(DialogResult.Cancel, "2", false)]
        public void ClosingWithModifiedFilesAsksToSave(DialogResult answer, string savedValue, bool closed)
        {
            string a, b;
            using (Harness harness = ModifiedDiff(out a, out b))
            {
                List<string> seen = Dialogs.Answer(() => harness.Click("mExitToolStripMenuItem"), Dialogs.Press(answer));

                Assert.Equal("Unsaved Changes: The compared files have changes. Save them before closing?", seen.Single());
                // Trim evens out the different trailing line breaks of the file the harness wrote
                // and of a saved file.
                Assert.Equal("[Main]\nA = " + savedValue, File.ReadAllText(b).Trim());
                Assert.Equal(closed, harness.Form.IsDisposed);
            }
        }

        [Fact]
        public void OpeningOtherFilesAsksToSaveFirstAndCancelStops()
        {
            string a, b;
            using (Harness harness = ModifiedDiff(out a, out b))
            {
                // Cancel on the save prompt stops before the Select Files dialog appears, so only
                // the prompt is seen and the change stays unsaved.
                List<string> seen = Dialogs.Answer(() => harness.Click("mOpenFileDlgToolStripMenuItem"), Dialogs.Press(DialogResult.Cancel));

                Assert.Equal("Unsaved Changes: The compared files have changes. Save them before opening other files?", seen.Single());
                Assert.True(harness.Holders[1].IsModifiedByUser);
            }
        }

        [Fact]
        public void SavingAMergeWithConflictsOnCloseKeepsTheWindowOpen()
        {
            using (Harness harness = new Harness())
            {
                harness.Open(JobTests.Merge(harness));

                // Exit prompts, and the first two dialogs are answered Yes; the third is the merge
                // refusal, answered OK, and the window stays open afterwards.
                List<string> seen = Dialogs.Answer(() => harness.Click("mExitToolStripMenuItem"), Dialogs.Press(DialogResult.Yes), Dialogs.Press(DialogResult.Yes), Dialogs.Press(DialogResult.OK));

                Assert.Equal("File Differ: The merge result cannot be saved while conflicts remain. Resolve every conflict first.", seen[2]);
                Assert.False(harness.Form.IsDisposed);
            }
        }

        [Fact]
        public void ADeclinedUnlockClosesTheFilesWithNoSecondMessage()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Main]", "A = 1");
                string locked = harness.Write("locked.seq", "[Protection]", "Type = ModifyWithPassword", "Password = pw", "[Main]", "A = 2");

                // Cancelling the password prompt closes the files with no second message, unlike a
                // file that cannot be read, and nothing is held.
                List<string> seen = Dialogs.Answer(() => harness.Open(a, locked), Dialogs.Press(DialogResult.Cancel));

                Assert.Single(seen);
                Assert.Empty(harness.Holders);
            }
        }

        [Fact]
        public void AMergeTakesEqualAndOneSidedChangesAndLeavesConflictsAtBase()
        {
            using (Harness harness = new Harness())
            {
                // Both changes to new on both sides, Conflict changes to two different values,
                // Kept is removed from file 2 only, and Added1 is added in file 1 only.
                string file1 = harness.Write("1.seq", "[Main]", "Both = new", "Conflict = x", "Kept = k", "Added1 = a");
                string file2 = harness.Write("2.seq", "[Main]", "Both = new", "Conflict = y");
                string baseFile = harness.Write("base.seq", "[Main]", "Both = old", "Conflict = c", "Kept = k");

                harness.Open(file1, file2, baseFile, harness.PathOf("merged.seq"));

                // A change made the same on both sides is still listed, as Changed against Base.
                Assert.Equal(new[] { "Main", "Both: Changed | File 1: new | File 2: new | Base: old", "Conflict: Conflict | File 1: x | File 2: y | Base: c", "Kept: Removed | File 1: k | File 2: (none) | Base: k", "Added1: Added | File 1: a | File 2: (none) | Base: (none)" }, harness.NodeTexts());
                var merged = harness.Control.MergedFileHolder.FileObject;
                // The merge takes new for Both and keeps base c for the conflict. It drops Kept,
                // since file 2 removed it while file 1 still matches base, and it adds Added1 from
                // file 1.
                Assert.Equal(new[] { "Both", "Conflict", "Added1" }, merged.GetKeys("Main"));
                Assert.Equal(new[] { "new", "c", "a" }, merged.GetKeys("Main").Select(key => merged.GetValue("Main", key)));
                Assert.Equal(1, harness.Control.NumberOfConflicts);
            }
        }

        [Fact]
        public void TypeDifferencesAreLeftOutWhileTypesMergeAutomatically()
        {
            using (Harness harness = new Harness())
            {
                string a = harness.Write("a.seq", "[Types]", "Point = x,y", "[Main]", "A = 1");
                string b = harness.Write("b.seq", "[Types]", "Point = x,y,z", "[Main]", "A = 2");
                string baseFile = harness.Write("base.seq", "[Types]", "Point = x", "[Main]", "A = 1");

                // The [Types] section differs between a and b, yet no Types node is listed.
                Assert.Empty(Dialogs.Answer(() => harness.Open(a, b)));
                Assert.DoesNotContain("Types", harness.NodeTexts());

                // The form holds this same settings object, so turning automatic type merging off
                // applies to the next diff on it.
                harness.Settings.AutomaticTypeMerging = false;
                Assert.Empty(Dialogs.Answer(() => harness.OpenAndDiff(a, b, baseFile, harness.PathOf("merged.seq"))));
                Assert.DoesNotContain("Types", harness.NodeTexts());
                // With the setting off, Point is still not listed, and the merged file holds File
                // 1's x,y rather than base's x.
                Assert.Equal("x,y", harness.Control.MergedFileHolder.FileObject.GetValue("Types", "Point"));
            }
        }
    }
}
