using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FileDifferApp;
using FileDifferUI;
using NationalInstruments.TestStand.Interop.API;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FileDiffer.Tests
{
    /// <summary>
    /// A main window begun behind the licence, as JOBS.md says, on files written to a temporary folder.
    /// </summary>
    public class Harness : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "FileDifferTests", Guid.NewGuid().ToString("N"));
        public readonly Engine Engine = new EngineClass();
        public FileDifferSettingsFile Settings;
        public FileDifferAppForm Form;
        /// <summary>
        /// Closes the dialogs still open after 45 seconds, such as a progress dialog that no end of
        /// diffing closes, so that a broken job fails its test instead of hanging it.
        /// </summary>
        private System.Threading.Timer mWatchdog;
        private bool mTimedOut = false;

        public Harness()
        {
            Directory.CreateDirectory(Folder);
            Settings = new FileDifferSettingsFile(Engine, PathOf("FileDiffer.ini"));
            mWatchdog = new System.Threading.Timer(delegate
            {
                mTimedOut = true;
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                {
                    form.BeginInvoke(new Action(form.Close));
                }
            }, null, 45000, 5000);
        }

        public string PathOf(string name)
        {
            return Path.Combine(Folder, name);
        }

        /// <summary>
        /// Writes a sequence file; its lines are given as "[Section]" and "Key = Value".
        /// </summary>
        public string Write(string name, params string[] lines)
        {
            File.WriteAllText(PathOf(name), string.Join("\n", lines) + "\n");
            return PathOf(name);
        }

        public FileDifferAppForm NewForm(List<string> paths)
        {
            Form = new FileDifferAppForm(Engine, paths, Settings);
            Assert.NotEqual(IntPtr.Zero, Form.Handle);
            return Form;
        }

        /// <summary>
        /// A new window that has opened and diffed the files, as the program does at its start.
        /// </summary>
        public FileDifferAppForm Open(params string[] paths)
        {
            NewForm(paths.ToList());
            OpenAndDiff(paths);
            return Form;
        }

        public void OpenAndDiff(params string[] paths)
        {
            typeof(FileDifferAppForm).GetMethod("OpenAndDiffFiles", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { paths.ToList() });
        }

        public T Field<T>(string name)
        {
            return (T)typeof(FileDifferAppForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public FileDifferControl Control
        {
            get { return Field<FileDifferControl>("mFileDifferControl"); }
        }

        public List<DifferFileHolder> Holders
        {
            get { return Field<List<DifferFileHolder>>("mFilesToDiffFileHolderList"); }
        }

        public ToolStripMenuItem Item(string name)
        {
            return Field<ToolStripMenuItem>(name);
        }

        public void Click(string name)
        {
            Item(name).PerformClick();
        }

        /// <summary>
        /// Opens a menu as a user would, so that its DropDownOpening handler sets its items.
        /// </summary>
        public void OpenMenu(string name)
        {
            Item(name).ShowDropDown();
            Item(name).HideDropDown();
        }

        public TreeView Tree
        {
            get { return Find<TreeView>(Control).Single(); }
        }

        public List<string> NodeTexts()
        {
            return Nodes(Tree.Nodes).Select(node => node.Text).ToList();
        }

        /// <summary>
        /// Pumps messages until the condition holds; fails after 30 seconds.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            DateTime limit = DateTime.UtcNow.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < limit, "The condition did not come true.");
                Application.DoEvents();
            }
        }

        public static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in Nodes(node.Nodes))
                {
                    yield return child;
                }
            }
        }

        public static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T found in Find<T>(child))
                {
                    yield return found;
                }
            }
        }

        public void Dispose()
        {
            mWatchdog.Dispose();
            if (Form != null && !Form.IsDisposed)
            {
                Form.Dispose();
            }
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
            Assert.False(mTimedOut, "A dialog was still open after 45 seconds.");
        }
    }

    /// <summary>
    /// Answers the modal dialogs that an action opens, one handler each in order, from a timer;
    /// a dialog beyond them is cancelled. Returns each dialog's caption and text.
    /// </summary>
    public static class Dialogs
    {
        public static List<string> Answer(Action action, params Action<Form>[] handlers)
        {
            List<string> seen = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            Queue<Action<Form>> pending = new Queue<Action<Form>>(handlers);
            Timer timer = new Timer { Interval = 20 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.Modal && form.Visible && form.IsHandleCreated && !(form is OpenAndDiffFilesStatusForm) && handled.Add(form))
                    {
                        seen.Add(form.Text + ": " + TextOf(form));
                        Action<Form> handler = pending.Count > 0 ? pending.Dequeue() : Press(DialogResult.Cancel);
                        form.BeginInvoke(new Action(() => handler(form)));
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        /// <summary>
        /// A message box's text, or the labels of another dialog.
        /// </summary>
        public static string TextOf(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (text != null)
            {
                return (string)text.GetValue(form);
            }
            return string.Join(" ", Harness.Find<Label>(form).Select(label => label.Text));
        }

        /// <summary>
        /// Closes the dialog with the button named after that result, or with the result itself when it has none.
        /// </summary>
        public static Action<Form> Press(DialogResult result)
        {
            return form =>
            {
                Button button = Harness.Find<Button>(form).FirstOrDefault(b => b.Text == result.ToString());
                if (button != null)
                {
                    button.PerformClick();
                }
                else
                {
                    form.DialogResult = result;
                }
            };
        }

        /// <summary>
        /// Types the path into a file dialog's file name box and presses Save.
        /// </summary>
        public static Action<Form> SaveAs(string path)
        {
            return form =>
            {
                Harness.Find<ComboBox>(form).First(box => box.DropDownStyle == ComboBoxStyle.DropDown && box.GetType() == typeof(ComboBox)).Text = path;
                Harness.Find<Button>(form).First(b => b.Text == "Save").PerformClick();
            };
        }

        /// <summary>
        /// Types into the dialog's text boxes, in order, then presses OK.
        /// </summary>
        public static Action<Form> Fill(params string[] texts)
        {
            return form =>
            {
                List<TextBox> boxes = Harness.Find<TextBox>(form).ToList();
                for (int index = 0; index < texts.Length; index++)
                {
                    boxes[index].Text = texts[index];
                }
                Button ok = Harness.Find<Button>(form).First(b => b.Text == "OK");
                ok.PerformClick();
            };
        }
    }
}
