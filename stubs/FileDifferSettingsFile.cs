// Replacement for the differ library's settings file (FileDifferUI): the differ's options in an INI file.
using System;
using System.Drawing;
using System.IO;
using NationalInstruments.TestStand.Interop.API;

namespace FileDifferUI
{
    /// <summary>
    /// The differ's options, read from an INI file when constructed (defaults when it is absent)
    /// and written by Save().
    /// </summary>
    public class FileDifferSettingsFile
    {
        private const string Section = "FileDiffer";
        private PropertyObjectFile mFile = new PropertyObjectFile();

        public FileDifferSettingsFile(Engine engine, string path)
        {
            mFile.Path = path;
            if (File.Exists(path))
            {
                mFile.Load();
            }
        }

        public bool AllowAutoTypeConflictResolveOption
        {
            get { return GetBool("AllowAutoTypeConflictResolveOption", false); }
            set { mFile.SetValue(Section, "AllowAutoTypeConflictResolveOption", value.ToString()); }
        }

        public bool RequireStepIdsToMatch
        {
            get { return GetBool("RequireStepIdsToMatch", false); }
            set { mFile.SetValue(Section, "RequireStepIdsToMatch", value.ToString()); }
        }

        public bool AutomaticTypeMerging
        {
            get { return GetBool("AutomaticTypeMerging", true); }
            set { mFile.SetValue(Section, "AutomaticTypeMerging", value.ToString()); }
        }

        public bool LoadProcessModel
        {
            get { return GetBool("LoadProcessModel", true); }
            set { mFile.SetValue(Section, "LoadProcessModel", value.ToString()); }
        }

        public bool LoadTypePalettes
        {
            get { return GetBool("LoadTypePalettes", true); }
            set { mFile.SetValue(Section, "LoadTypePalettes", value.ToString()); }
        }

        public bool OpenDiffReportAfterGeneratingIt
        {
            get { return GetBool("OpenDiffReportAfterGeneratingIt", false); }
            set { mFile.SetValue(Section, "OpenDiffReportAfterGeneratingIt", value.ToString()); }
        }

        public bool AppMaximized
        {
            get { return GetBool("AppMaximized", false); }
            set { mFile.SetValue(Section, "AppMaximized", value.ToString()); }
        }

        public int FilterOptions
        {
            get { return Int32.Parse(mFile.GetValue(Section, "FilterOptions") ?? "0"); }
            set { mFile.SetValue(Section, "FilterOptions", value.ToString()); }
        }

        /// <summary>
        /// The main window's size; the form's designer size by default.
        /// </summary>
        public Size AppSize
        {
            get
            {
                string[] size = (mFile.GetValue(Section, "AppSize") ?? "932,643").Split(',');
                return new Size(Int32.Parse(size[0]), Int32.Parse(size[1]));
            }
            set { mFile.SetValue(Section, "AppSize", value.Width + "," + value.Height); }
        }

        public void Save()
        {
            mFile.Save();
        }

        private bool GetBool(string key, bool defaultValue)
        {
            string value = mFile.GetValue(Section, key);
            return value == null ? defaultValue : Boolean.Parse(value);
        }
    }
}
