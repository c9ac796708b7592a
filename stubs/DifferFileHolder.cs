// Replacement for the differ library's file holder (FileDifferUI): one diffed or merged file and its saved state.
using System;
using System.IO;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace FileDifferUI
{
    public class DifferFileHolder : ITSFileHolder
    {
        #region Private Member Data

        private ITSApplication mApplication;
        private PropertyObjectFile mFileObject;
        private bool mAutomaticTypeMerge;
        private bool mCanModify;
        /// <summary>
        /// The file's change count when it was loaded or last saved.
        /// </summary>
        private int mBaselineChangeCount = 0;
        /// <summary>
        /// When this holder last read or wrote the file on disk.
        /// </summary>
        private DateTime mLastDiskAccessUtc;

        #endregion Private Member Data

        public DifferFileHolder(ITSApplication application, ITSDocument document, PropertyObjectFile file, bool automaticTypeMerge, bool canModify)
        {
            mApplication = application;
            mFileObject = file;
            mAutomaticTypeMerge = automaticTypeMerge;
            mCanModify = canModify;
            mLastDiskAccessUtc = DateTime.UtcNow;
        }

        public PropertyObjectFile FileObject
        {
            get { return mFileObject; }
        }

        public string FilePath
        {
            get { return mFileObject.Path; }
        }

        public string DisplayName
        {
            get { return Path.GetFileName(FilePath); }
        }

        public bool IsMergedFileFirstSaved { get; set; }

        internal bool AutomaticTypeMerge
        {
            get { return mAutomaticTypeMerge; }
        }

        internal bool CanModify
        {
            get { return mCanModify; }
        }

        public bool IsModifiedByUser
        {
            get { return mFileObject.ChangeCount != mBaselineChangeCount; }
        }

        public void RecordChangeCountAfterLoadingFiles()
        {
            mBaselineChangeCount = mFileObject.ChangeCount;
        }

        /// <summary>
        /// Writes the file to its path; an I/O error is shown and gives false.
        /// </summary>
        public bool Save()
        {
            try
            {
                mFileObject.Save();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                MessageBox.Show(ex.Message, DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            mBaselineChangeCount = mFileObject.ChangeCount;
            mLastDiskAccessUtc = DateTime.UtcNow;
            return true;
        }

        public void SaveAs()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.FileName = FilePath;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    mFileObject.Path = dialog.FileName;
                    Save();
                }
            }
        }

        /// <summary>
        /// Reads the file again when it was written on disk after this holder last read or wrote it.
        /// </summary>
        public bool ReloadIfModifiedDiskFile(ReloadOptions options)
        {
            if (!File.Exists(FilePath) || File.GetLastWriteTimeUtc(FilePath) <= mLastDiskAccessUtc)
            {
                return false;
            }
            bool cancelled;
            TypeConflictHandlerTypes handlerTypes = mAutomaticTypeMerge ? TypeConflictHandlerTypes.TypeConflictHandler_BuiltInTypes | TypeConflictHandlerTypes.TypeConflictHandler_UserApprovedTypes : TypeConflictHandlerTypes.TypeConflictHandler_Unresolved;
            mFileObject = mApplication.Engine.ReadPropertyObjectFile(FilePath, out cancelled, handlerTypes, 0);
            mBaselineChangeCount = mFileObject.ChangeCount;
            mLastDiskAccessUtc = DateTime.UtcNow;
            return true;
        }
    }
}
