// Stand-in for the engine's utility library: resource strings, messages, images, help.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSUtils
{
    public static class MiscUtil
    {
        private static Dictionary<string, string> mStrings = null;

        /// <summary>
        /// The text of a resource key, read from the .ini files of the Language folder beside the
        /// program; the key itself when no file holds it.
        /// </summary>
        public static string RString(Engine engine, string category, string key)
        {
            if (mStrings == null)
            {
                mStrings = LoadStrings(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language"));
            }
            string text;
            return mStrings.TryGetValue(category + "\n" + key, out text) ? text : key;
        }

        private static Dictionary<string, string> LoadStrings(string folder)
        {
            Dictionary<string, string> strings = new Dictionary<string, string>();
            if (!Directory.Exists(folder))
            {
                return strings;
            }
            foreach (string file in Directory.GetFiles(folder, "*.ini"))
            {
                string category = "";
                foreach (string rawLine in File.ReadAllLines(file, Encoding.UTF8))
                {
                    string line = rawLine.Trim();
                    int separator = line.IndexOf('=');
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        category = line.Substring(1, line.Length - 2);
                    }
                    else if (separator > 0)
                    {
                        // Texts are quoted; \n in a text stands for a line break.
                        string text = line.Substring(separator + 1).Trim().Trim('"');
                        strings[category + "\n" + line.Substring(0, separator).Trim()] = text.Replace("\\n", "\n");
                    }
                }
            }
            return strings;
        }

        public static bool StringEqualsIgnoreCase(string first, string second)
        {
            return String.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The error handler given to LaunchProtected.
        /// </summary>
        public static void DisplayErrorMessage(string caption, Exception ex)
        {
            MessageBox.Show(ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void DisplayException(Engine engine, Exception ex)
        {
            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    public class Translator
    {
        private Engine mEngine;
        private string mCategory;

        public Translator(Engine engine, string category)
        {
            mEngine = engine;
            mCategory = category;
        }

        public string Translate(string key)
        {
            return MiscUtil.RString(mEngine, mCategory, key);
        }
    }

    /// <summary>
    /// There is no art here: one empty image list, so menu images stay empty.
    /// </summary>
    public static class TSImages
    {
        private static ImageList mImageList = null;

        public static void Initialize(Engine engine)
        {
            if (mImageList == null)
            {
                mImageList = new ImageList();
            }
        }

        public static ImageList ImageList
        {
            get { return mImageList; }
        }
    }

    public static class TSHelpManager
    {
        /// <summary>
        /// There is no help viewer here: names the topic.
        /// </summary>
        public static void DisplayHelpTopic(Engine engine, int topicId)
        {
            MessageBox.Show("Help topic: " + topicId);
        }
    }
}
