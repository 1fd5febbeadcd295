/*
 * Wraps one indexed file's metadata and builds its list view row. The constructor normalises the
 * inputs, reads the file's last write time, and creates a ListViewItem whose Tag points back to
 * the object, so sorting and selection code can reach the metadata. String properties return empty
 * instead of null, and Contains gives case-insensitive matching over most fields for filtering.
 */
namespace Indexer
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.Versioning;
    using System.Security.Permissions;
    using System.Windows.Forms;

    public class Details
    {
        private string _FileName;
        private string _Serial;
        private string _UWI;
        private string _UWI_A;
        private string _Company;
        private string _Version;
        private string _Status;
        private string _TestDesc;
        /// <summary>
        /// Serial keeps only letters and digits, so "SN-12 34" becomes "SN1234", while UWI, UWI_A
        /// and company lose their control characters. The row's columns are, in order: file name
        /// without extension, version, serial, company, UWI, short date and test description.
        /// ListViewColumnSorter relies on that order for its column 5 date case and its column 2
        /// serial case.
        /// </summary>
        public Details(string fileName, string serial, string version, string uwi, string uwi_A, string company, string status, bool downhole, string testDescription)
        {
            FileName = fileName;
            Serial = new string(serial.Where(c => char.IsLetterOrDigit(c)).ToArray());
            Version = version;
            UWI = CleanForAttrib(uwi);
            UWI_A = CleanForAttrib(uwi_A);
            Company = CleanForAttrib(company);
            Status = status;
            Downhole = downhole;
            TestDescription = testDescription;

            // Directory.GetLastWriteTime also accepts a file path. Any failure falls back to the
            // current time, so this step never makes construction fail.
            try
            {
                LastWriteTime = Directory.GetLastWriteTime(FileName);
            }
            catch
            {
                LastWriteTime = DateTime.Now;
            }
            string name = Path.GetFileNameWithoutExtension(FileName);
            Item = new ListViewItem(new string[] { name, Version, Serial, Company, UWI, LastWriteTime.ToShortDateString(), TestDescription });
            // Keying the row by serial lets callers look it up by serial in a ListView item
            // collection.
            Item.Name = Serial;
            Item.Tag = this;
            // CMP files get tooltip colours only when BIN files are also enabled.
            if (IsCMP && Program.DoBIN)
            {
                Item.BackColor = SystemColors.Info;
                Item.ForeColor = SystemColors.InfoText;
            }
            Item.SubItems[0].Name = "file";
        }
        /// <summary>
        /// Removes every control character, such as tab or newline. Null or empty input gives an
        /// empty string.
        /// </summary>
        private string CleanForAttrib(string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                return String.Empty;
            }
            return new String(str.Where(c => !char.IsControl(c)).ToArray());
        }
        // Properties
        public ListViewItem Item { get; private set; }
        public bool Downhole { get; set; }
        public bool Missing { get; set; }
        public bool Expired { get; set; }
        public bool Unsupported { get; set; }
        public bool IsCMP
        {
            get
            {
                // The comparison ignores case, so "A.CMP" counts as CMP.
                return (0 == String.Compare(Path.GetExtension(FileName), ".cmp", true));
            }
        }
        public DateTime LastWriteTime { get; private set; }
        // Methods
        public bool Contains(string filter)
        {
            // Does a substring match, ignoring case, over serial, bare file name, UWI (which falls
            // back to UWI_A), UWI_A, company, version and short date. Status and test description
            // are not searched. An empty filter matches every item.
            if (Serial.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0) { return true; }
            if (Path.GetFileNameWithoutExtension(FileName).IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0) { return true; }
            if (UWI.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0) { return true; }
            if (UWI_A.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0) { return true; }
            if (Company.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0) { return true; }
            if (Version.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0) { return true; }
            if (LastWriteTime.ToShortDateString().IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0) { return true; }
            return false;
        }

        // Properties
        public string FileName
        {
            get
            {
                return (this._FileName ?? string.Empty);
            }
            set
            {
                this._FileName = value;
            }
        }
        public string Serial
        {
            get
            {
                return (this._Serial ?? string.Empty);
            }
            set
            {
                this._Serial = value;
            }
        }
        public string UWI
        {
            get
            {
                // An empty UWI falls back to UWI_A, so the list column and the filter show the
                // alternate value when the primary one is blank.
                if (!String.IsNullOrEmpty(_UWI))
                {
                    return _UWI;
                }
                return UWI_A;
            }
            set
            {
                this._UWI = value;
            }
        }
        public string UWI_A
        {
            get
            {
                return (this._UWI_A ?? string.Empty);
            }
            set
            {
                this._UWI_A = value;
            }
        }
        public string Company
        {
            get
            {
                return (this._Company ?? string.Empty);
            }
            set
            {
                this._Company = value;
            }
        }
        public string Version
        {
            get
            {
                return (this._Version ?? string.Empty);
            }
            set
            {
                this._Version = value;
            }
        }
        public string Status
        {
            get
            {
                return (this._Status ?? string.Empty);
            }
            set
            {
                this._Status = value;
            }
        }
        public string TestDescription
        {
            get
            {
                return (this._TestDesc ?? string.Empty);
            }
            set
            {
                this._TestDesc = value;
            }
        }

    }
}
