/*
 * NewForm builds the window without the initial diff, so DoInitialDiff can be called on its own;
 * it must show the licence refusal under the caption "Comparing Again" and diff nothing, and Exit
 * must still close the window.
 */
using System.Collections.Generic;
using Xunit;

namespace FileDiffer.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void DoInitialDiffShowsTheLicenceRefusalAndDiffsNothing()
        {
            using (Harness harness = new Harness())
            {
                List<string> paths = new List<string> { harness.Write("a.seq", "[Main]", "A = 1"), harness.Write("b.seq", "[Main]", "A = 2") };
                harness.NewForm(paths);

                List<string> seen = Dialogs.Answer(() => harness.Form.DoInitialDiff(paths));

                Assert.Equal(new[] { "Comparing Again: No licence is available for ApplicationID_SequenceEditor." }, seen);
                Assert.Null(harness.Control.FileDiffer);
                // Null rather than empty: the held-file list is never created when the licence is
                // refused, while a failed open leaves an empty list.
                Assert.Null(harness.Holders);

                harness.Click("mExitToolStripMenuItem");
                Assert.True(harness.Form.IsDisposed);
            }
        }
    }
}
