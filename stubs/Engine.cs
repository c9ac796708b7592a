// Stand-in for the engine's API: a plain host that lets FileDiffer run, not a rebuild.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.Interop.API
{
    #region Enums

    public enum ApplicationLicenses { SequenceFileAPI, ApplicationID_SequenceEditor }
    public enum LicenseAcquisitionOptions { TestStandDevelopmentSystemAtRuntime }
    public enum AcquireApplicationLicenseFlags { AcquireApplicationLicenseFlags_NoPrompt }
    public enum InternalStartupOptions { SkipRootFileParsing }
    public enum TestStandPaths { General, TestStandPath_Config, TestStandPath_TestStand }
    public enum FileModificationIndicatorPolicy { LocalFilesOnly }
    public enum LoadOptionFlags { LoadOptions_InitiallyVisible }
    public enum ProtectionType { ProtectionType_ModifyWithPassword = 1, ProtectionType_Directly = 2 }
    public enum DisplayLockUnlockDialogOptions { DisplayLockUnlockOptions_Unlock }
    public enum ReloadOptions { ReloadOptions_DoNotShowDialog }
    public enum RefreshInfoFlags { RefreshInfoFlags_Structure }

    [Flags]
    public enum TypeConflictHandlerTypes
    {
        TypeConflictHandler_Unresolved = 1,
        TypeConflictHandler_BuiltInTypes = 2,
        TypeConflictHandler_UserApprovedTypes = 4
    }

    #endregion Enums

    public class UndoStack { }
    public class Step { }
    public class ParameterizedInputRecordStream { }

    public class StationOptions
    {
        public bool AllowAutomaticTypeConflictResolution { get; set; }
        public FileModificationIndicatorPolicy FileModificationIndicatorPolicy { get; set; }
    }

    public interface EngineInitializationSettings
    {
        void SetInternalStartupOption(InternalStartupOptions option, ApplicationLicenses license);
    }

    public class EngineInitializationSettingsClass : EngineInitializationSettings
    {
        private InternalStartupOptions mStartupOption;

        public void SetInternalStartupOption(InternalStartupOptions option, ApplicationLicenses license)
        {
            mStartupOption = option;
        }
    }

    public interface Engine
    {
        void AcquireLicense(ApplicationLicenses license, int options);
        string GetTestStandPath(TestStandPaths path);
        bool PersistConfigFile { get; set; }
        StationOptions StationOptions { get; }
        int DotNetGarbageCollectionInterval { get; set; }
        UndoStack NewUndoStack();
        bool ApplicationIsEditor { get; set; }
        bool RequireUserLogin { get; set; }
        bool EnableUserPrivilegeChecking { get; set; }
        void LoadTypePaletteFilesEx(TypeConflictHandlerTypes handlerTypes, int options);
        void UnloadTypePaletteFiles();
        PropertyObjectFile ReadPropertyObjectFile(string path, out bool cancelled, TypeConflictHandlerTypes handlerTypes, int options);
        bool DisplayLockUnlockDialog(string title, string message, PropertyObject obj, int options, ref object password);
        void DisplayHelpFile(string title, string helpFile, string topic, string arg3, string arg4, string arg5);
        string VersionString { get; }
    }

    public class EngineClass : Engine
    {
        private StationOptions mStationOptions = new StationOptions();
        private bool mTypePalettesLoaded = false;

        /// <summary>
        /// No licence can be had here: every request is refused.
        /// </summary>
        public void AcquireLicense(ApplicationLicenses license, int options)
        {
            throw new COMException("No licence is available for " + license + ".", -17000);
        }

        /// <summary>
        /// Every engine folder is the folder of the running program.
        /// </summary>
        public string GetTestStandPath(TestStandPaths path)
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        public bool PersistConfigFile { get; set; }
        public StationOptions StationOptions { get { return mStationOptions; } }
        public int DotNetGarbageCollectionInterval { get; set; }
        public bool ApplicationIsEditor { get; set; }
        public bool RequireUserLogin { get; set; }
        public bool EnableUserPrivilegeChecking { get; set; }

        public UndoStack NewUndoStack()
        {
            return new UndoStack();
        }

        public void LoadTypePaletteFilesEx(TypeConflictHandlerTypes handlerTypes, int options)
        {
            mTypePalettesLoaded = true;
        }

        public void UnloadTypePaletteFiles()
        {
            mTypePalettesLoaded = false;
        }

        public PropertyObjectFile ReadPropertyObjectFile(string path, out bool cancelled, TypeConflictHandlerTypes handlerTypes, int options)
        {
            cancelled = false;
            SequenceFile file = new SequenceFile();
            file.Path = path;
            file.Load();
            return file;
        }

        /// <summary>
        /// Asks for the file's password; a match unlocks the file.
        /// </summary>
        public bool DisplayLockUnlockDialog(string title, string message, PropertyObject obj, int options, ref object password)
        {
            PropertyObjectFile file = obj as PropertyObjectFile;
            using (Form form = new Form())
            {
                Label label = new Label { Text = message, AutoSize = true, Location = new System.Drawing.Point(10, 10) };
                TextBox passwordBox = new TextBox { Name = "Password", UseSystemPasswordChar = true, Location = new System.Drawing.Point(10, 60), Width = 260 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(110, 95) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(195, 95) };
                form.Text = title == "" ? "Unlock File" : title;
                form.ClientSize = new System.Drawing.Size(280, 130);
                form.Controls.AddRange(new Control[] { label, passwordBox, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK || file == null || passwordBox.Text != file.GetValue("Protection", "Password"))
                {
                    return false;
                }
                file.Locked = false;
                password = passwordBox.Text;
                return true;
            }
        }

        /// <summary>
        /// There is no help viewer here: names the help file and topic.
        /// </summary>
        public void DisplayHelpFile(string title, string helpFile, string topic, string arg3, string arg4, string arg5)
        {
            MessageBox.Show("Help file: " + helpFile + "\nTopic: " + topic, title);
        }

        public string VersionString
        {
            get { return typeof(EngineClass).Assembly.GetName().Version.ToString(); }
        }
    }

    public class PropertyObject { }

    /// <summary>
    /// A sequence file: INI-like text, sections of Name = Value keys, kept in their order.
    /// </summary>
    public class PropertyObjectFile : PropertyObject
    {
        private static int mNextId = 1;

        private List<string> mSectionNames = new List<string>();
        private Dictionary<string, List<string>> mKeys = new Dictionary<string, List<string>>();
        private Dictionary<string, string> mValues = new Dictionary<string, string>();

        public PropertyObjectFile()
        {
            Id = mNextId++;
        }

        public string Path { get; set; }
        public int Id { get; private set; }
        public bool Locked { get; set; }
        public int Protection { get; private set; }
        public int ChangeCount { get; private set; }

        public IList<string> SectionNames
        {
            get { return mSectionNames; }
        }

        public IList<string> GetKeys(string section)
        {
            return mKeys.ContainsKey(section) ? mKeys[section] : new List<string>();
        }

        /// <summary>
        /// The value of a key, or null when the file has no such key.
        /// </summary>
        public string GetValue(string section, string key)
        {
            string value;
            return mValues.TryGetValue(section + "\n" + key, out value) ? value : null;
        }

        /// <summary>
        /// Sets a key, adding it at the end of its section; null removes it. Counts as an edit.
        /// </summary>
        public void SetValue(string section, string key, string value)
        {
            StoreValue(section, key, value);
            ChangeCount++;
        }

        private void AddSection(string section)
        {
            if (!mKeys.ContainsKey(section))
            {
                mSectionNames.Add(section);
                mKeys[section] = new List<string>();
            }
        }

        private void StoreValue(string section, string key, string value)
        {
            AddSection(section);
            if (value == null)
            {
                mKeys[section].Remove(key);
                mValues.Remove(section + "\n" + key);
                return;
            }
            if (!mValues.ContainsKey(section + "\n" + key))
            {
                mKeys[section].Add(key);
            }
            mValues[section + "\n" + key] = value;
        }

        /// <summary>
        /// Reads the file at Path; a missing or malformed file throws, naming the file.
        /// </summary>
        internal void Load()
        {
            string section = null;
            string[] lines = File.ReadAllLines(Path, Encoding.UTF8);
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                string line = lines[lineIndex].Trim();
                int separator = line.StartsWith("[") ? line.IndexOf(']') : line.IndexOf('=');
                if (line.Length == 0 || line.StartsWith(";"))
                {
                    continue;
                }
                if (separator <= 0 || (section == null && !line.StartsWith("[")))
                {
                    throw new FormatException(String.Format("'{0}' is not a sequence file: line {1} is not a [section] or a Name = Value key.", Path, lineIndex + 1));
                }
                if (line.StartsWith("["))
                {
                    section = line.Substring(1, separator - 1).Trim();
                    AddSection(section);
                }
                else
                {
                    StoreValue(section, line.Substring(0, separator).Trim(), line.Substring(separator + 1).Trim());
                }
            }
            string protection = GetValue("Protection", "Type");
            Protection = protection == "ModifyWithPassword" ? (int)ProtectionType.ProtectionType_ModifyWithPassword : protection == "Directly" ? (int)ProtectionType.ProtectionType_Directly : 0;
            Locked = Protection == (int)ProtectionType.ProtectionType_ModifyWithPassword;
        }

        /// <summary>
        /// Writes the sections and keys, in their order, to Path.
        /// </summary>
        public void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (string section in mSectionNames)
            {
                text.Append("[" + section + "]\n");
                foreach (string key in mKeys[section])
                {
                    text.Append(key + " = " + GetValue(section, key) + "\n");
                }
                text.Append("\n");
            }
            File.WriteAllText(Path, text.ToString(), new UTF8Encoding(false));
        }
    }

    public class SequenceFile : PropertyObjectFile { }
}
