// Replacement for the differ library's engine (TSFileDiffer.Interop): diffs two sequence files, or merges two against a base.
using System;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;

namespace TSFileDiffer.Interop
{
    public enum DifferenceKind { Section, Added, Removed, Changed, Conflict }

    /// <summary>
    /// One section or key that differs, with the value in each file (null where the file lacks it).
    /// </summary>
    public class Difference
    {
        private List<Difference> mChildren = new List<Difference>();

        internal Difference(string section, string key, DifferenceKind kind, string[] values)
        {
            Section = section;
            Key = key;
            Kind = kind;
            Values = values;
        }

        public string Section { get; private set; }
        public string Key { get; private set; }
        public DifferenceKind Kind { get; private set; }
        public string[] Values { get; private set; }
        public bool Resolved { get; set; }

        public string Name
        {
            get { return Key ?? Section; }
        }

        public string Path
        {
            get { return Key == null ? Section : Section + "/" + Key; }
        }

        public bool IsConflict
        {
            get { return Kind == DifferenceKind.Conflict; }
        }

        public List<Difference> Children
        {
            get { return mChildren; }
        }

        /// <summary>
        /// True when any child, at any depth, is a difference of its own.
        /// </summary>
        public bool ChildrenHaveIndividualDifferences
        {
            get { return mChildren.Exists(child => child.Kind != DifferenceKind.Section || child.ChildrenHaveIndividualDifferences); }
        }
    }

    /// <summary>
    /// Diffs file 1 against file 2, or, given file 1, file 2 and base, merges both sides' changes
    /// into MergedFile: a change on one side only, or the same change on both, is taken; different
    /// changes on both sides are a conflict and leave the base value.
    /// </summary>
    public class FileDiffer
    {
        private const string TypesSection = "Types";

        private List<PropertyObjectFile> mFiles;
        private bool mListTypes;
        private Difference mRootDifference = new Difference(null, null, DifferenceKind.Section, null);

        /// <summary>
        /// listTypes false leaves [Types] differences out: they count as merged.
        /// </summary>
        public FileDiffer(List<PropertyObjectFile> files, bool listTypes)
        {
            mFiles = files;
            mListTypes = listTypes;
            if (files.Count == 3)
            {
                MergedFile = new SequenceFile();
                MergedFile.Path = "";
            }
        }

        public Difference RootDifference
        {
            get { return mRootDifference; }
        }

        public bool DifferencesInTypes { get; private set; }
        public PropertyObjectFile MergedFile { get; private set; }

        public int NumberOfPropertiesToDiff
        {
            get
            {
                int count = 0;
                foreach (string section in Union(file => file.SectionNames))
                {
                    count += Union(file => file.GetKeys(section)).Count;
                }
                return count;
            }
        }

        /// <summary>
        /// Compares every key, calling keyProcessed with the count so far; stops and returns false
        /// when it returns false.
        /// </summary>
        public bool Diff(Func<int, bool> keyProcessed)
        {
            int processed = 0;
            if (MergedFile != null)
            {
                foreach (string section in mFiles[2].SectionNames)
                {
                    foreach (string key in mFiles[2].GetKeys(section))
                    {
                        MergedFile.SetValue(section, key, mFiles[2].GetValue(section, key));
                    }
                }
            }
            foreach (string section in Union(file => file.SectionNames))
            {
                Difference sectionDifference = new Difference(section, null, DifferenceKind.Section, null);
                bool listed = section != TypesSection || mListTypes;
                foreach (string key in Union(file => file.GetKeys(section)))
                {
                    if (!keyProcessed(++processed))
                    {
                        return false;
                    }
                    string[] values = mFiles.ConvertAll(file => file.GetValue(section, key)).ToArray();
                    DifferenceKind kind = MergedFile == null ? KindOfChange(values[0], values[1]) : MergeKey(section, key, values, listed);
                    if (kind != DifferenceKind.Section && listed)
                    {
                        sectionDifference.Children.Add(new Difference(section, key, kind, values));
                    }
                }
                if (sectionDifference.Children.Count > 0)
                {
                    mRootDifference.Children.Add(sectionDifference);
                    DifferencesInTypes |= section == TypesSection;
                }
            }
            return true;
        }

        private DifferenceKind MergeKey(string section, string key, string[] values, bool listed)
        {
            string file1 = values[0], file2 = values[1], baseValue = values[2];
            if (file1 != baseValue && file2 != baseValue && file1 != file2)
            {
                // A conflict in types that are not listed counts as merged, taking file 1's type.
                if (!listed)
                {
                    MergedFile.SetValue(section, key, file1);
                }
                return DifferenceKind.Conflict;
            }
            string taken = file1 != baseValue ? file1 : file2;
            if (taken != baseValue)
            {
                MergedFile.SetValue(section, key, taken);
            }
            return KindOfChange(baseValue, taken);
        }

        /// <summary>
        /// The kind of change from one value to another; Section when there is none.
        /// </summary>
        private static DifferenceKind KindOfChange(string from, string to)
        {
            if (from == to)
            {
                return DifferenceKind.Section;
            }
            return from == null ? DifferenceKind.Added : to == null ? DifferenceKind.Removed : DifferenceKind.Changed;
        }

        private List<string> Union(Func<PropertyObjectFile, IList<string>> names)
        {
            List<string> union = new List<string>();
            foreach (PropertyObjectFile file in mFiles)
            {
                foreach (string name in names(file))
                {
                    if (!union.Contains(name))
                    {
                        union.Add(name);
                    }
                }
            }
            return union;
        }
    }
}
