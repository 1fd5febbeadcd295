/*
 * Lists the data files of one folder, and of its subfolders when IncludeSubfolders is set, taking
 * known files from a cache kept in index.xml under the user's local application data. Form1_Load
 * loads that cache, or starts an empty one. IndexDoc.PrepareListViewItems sorts the cached entries
 * for the folder into four lists, and entries that are missing or expired are then dropped. Every
 * *.cmp and *.bin file not still listed is read through ReadDetails and Add, and the cache is
 * refreshed and written back. FillListView shows surface rows, plus downhole rows when the check
 * box is set, filtered by the text box. Activating rows hands their paths on and closes the form,
 * and closing saves the window state, column widths and folder hash.
 */
namespace Indexer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using Indexer.Properties;

    /// <summary>
    /// Lists the data files of the folder named on the command line (else the current directory),
    /// through the index cache kept in index.xml.
    /// </summary>
    public partial class Form1 : Utilities.RestorableForm
    {
        /// <summary>
        /// Full path of the folder being listed. Its string hash decides whether the saved column
        /// widths apply.
        /// </summary>
        private string _Folder;
        /// <summary>
        /// The one sorter used by the list view. Column clicks change it, and its column and order
        /// are copied into Settings.
        /// </summary>
        private ListViewColumnSorter _ColumnSorter = new ListViewColumnSorter();
        private IndexDoc _IndexDoc;
        /// <summary>
        /// Each file read in this run goes into exactly one of these four lists through Add. Only
        /// the surface and downhole lists are shown, but all four are handed to the cache.
        /// </summary>
        private List<Details> _ItemsSurface = new List<Details>();
        private List<Details> _ItemsDownhole = new List<Details>();
        private List<Details> _ItemsUnsupported = new List<Details>();
        private List<Details> _ItemsHidden = new List<Details>();

        // Methods
        public Form1()
        {
            InitializeComponent();
            // GetFullPath turns a relative argument such as "." into the absolute current
            // directory, so the label and the cache always see a full path.
            _Folder = Path.GetFullPath(Program._Args.Count > 0 ? Program._Args[0] : Directory.GetCurrentDirectory());
            pathLabel1.Text = _Folder;
            // This must be set before the form loads, because RestorableForm.OnLoad reads it to
            // place the window.
            WindowRestoreState = Settings.Default.windowState;
            listView1.MultiSelect = Program.MultiSelect;
            // /bydate starts with the newest first; otherwise the last sort is kept.
            _ColumnSorter.SortColumn = Program.SortByDate ? 5 : Settings.Default.sortColumn;
            // Column 5 is Date in the designer's column order (File 0, Version 1, Serial 2,
            // Company 3, UWI 4, Date 5). For example, a saved ascending sort with SortByDate set
            // still comes out Descending.
            _ColumnSorter.Order = (Settings.Default.sortAscending && !Program.SortByDate) ? SortOrder.Ascending : SortOrder.Descending;
            // With a sorter assigned, the list view places added items in sorted order, so
            // FillListView needs no separate Sort call.
            listView1.ListViewItemSorter = _ColumnSorter;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            string cacheFile = Path.Combine(Application.LocalUserAppDataPath, "index.xml");
            // Any failure to load the cache, such as the file not existing yet on a first run or
            // unreadable XML, falls back to an empty cache, and then every file in the folder is
            // read.
            try
            {
                _IndexDoc = new IndexDoc(XDocument.Load(cacheFile));
            }
            catch (Exception)
            {
                _IndexDoc = new IndexDoc();
            }
            // Trimming and re-adding the separator gives exactly one at the end. For example,
            // "C:\data" and "C:\data\" both become "C:\data\", and "C:\" becomes "C:" and then
            // "C:\" again.
            string directory = _Folder.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            _IndexDoc.PrepareListViewItems(directory, Program.IncludeSubfolders, _ItemsSurface, _ItemsDownhole, _ItemsUnsupported, _ItemsHidden);

            // Missing files leave the cache; expired ones are read again with the files it lacks.
            List<Details>[] lists = { _ItemsSurface, _ItemsDownhole, _ItemsUnsupported, _ItemsHidden };
            foreach (List<Details> list in lists)
            {
                list.RemoveAll(x => x.Missing || x.Expired);
            }
            // Only names that survived the pruning go in this set, so files that were expired or
            // never cached are read again below. The comparison is the default case-sensitive
            // string match against the paths that GetFiles returns.
            HashSet<string> cached = new HashSet<string>(lists.SelectMany(x => x).Select(x => x.FileName));
            SearchOption option = Program.IncludeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            // On Windows a three-letter extension pattern also matches longer extensions that
            // begin with it, for example "x.cmpx".
            foreach (string file in Directory.GetFiles(directory, "*.cmp", option).Concat(Directory.GetFiles(directory, "*.bin", option)))
            {
                if (!cached.Contains(file))
                {
                    // ReadDetails does not throw. A file without a readable IndexInfo comes back
                    // marked Unsupported and is cached like any other file.
                    Add(ReadDetails(file));
                }
            }
            // All four lists go back to the cache, so unsupported and hidden files are remembered
            // too. The cache is written before the window is shown.
            _IndexDoc.Refresh(lists.SelectMany(x => x));
            _IndexDoc.WriteToFile(cacheFile);

            if (Program.DumpUnsupported)
            {
                foreach (Details details in _ItemsUnsupported)
                {
                    Console.WriteLine(details.FileName);
                }
            }
            // The widths below are applied after the rows exist, because AutoResize by content
            // measures the rows that are present.
            FillListView();
            listView1.SetSortIcon(_ColumnSorter.SortColumn, _ColumnSorter.Order);

            // The stored widths belong to the folder they were saved for.
            if (Settings.Default.lastFolderHash == _Folder.GetHashCode())
            {
                columnHeaderFile.Width = Settings.Default.filenameWidth;
                columnHeaderCompany.Width = Settings.Default.companyWidth;
                columnHeaderUWI.Width = Settings.Default.uwiWidth;
            }
            else
            {
                // For a different folder, only these three columns are fitted to their content.
                // The other columns keep their designer widths.
                columnHeaderFile.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                columnHeaderCompany.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                columnHeaderUWI.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            }
        }

        /// <summary>
        /// Reads the IndexInfo that a data file carries as the XML element "&lt;IndexInfo .../&gt;"
        /// anywhere in its bytes; a file without a readable one is unsupported.
        /// </summary>
        private static Details ReadDetails(string fileName)
        {
            try
            {
                // The whole file is decoded as UTF-8. Bytes outside the XML become replacement
                // characters, but the ASCII element text is unchanged.
                string text = Encoding.UTF8.GetString(File.ReadAllBytes(fileName));
                int start = text.IndexOf("<IndexInfo", StringComparison.Ordinal);
                // Math.Max keeps the start index valid when the tag is absent (start is -1). In
                // that case the Substring call below throws and the file is caught as unsupported.
                // Worked example: start 7 and end 40 give Substring(7, 35), which runs from
                // "<IndexInfo" through the closing "/>".
                int end = text.IndexOf("/>", Math.Max(start, 0), StringComparison.Ordinal);
                IndexInfo info = (IndexInfo)new XmlSerializer(typeof(IndexInfo)).Deserialize(new StringReader(text.Substring(start, end + 2 - start)));
                // A non-empty 64-suffixed field wins over its plain one, so a uwi64 of
                // "LONG-UWI-64" replaces uwi. The version column reads, for example, "9003 v2" for
                // toolID 9003 and toolVersion 2.
                return new Details(fileName, info.serial, String.Format("{0} v{1}", info.toolID, info.toolVersion),
                    String.IsNullOrEmpty(info.uwi64) ? info.uwi : info.uwi64, info.uwi_A,
                    String.IsNullOrEmpty(info.company64) ? info.company : info.company64, info.status,
                    !ToolInfo.IsSurface(info.toolID), String.IsNullOrEmpty(info.testDesc64) ? info.testDesc : info.testDesc64);
            }
            catch (Exception)
            {
                // Any failure gives empty fields, a null uwi_A and a surface flag, so the entry is
                // never sorted by its contents.
                Details details = new Details(fileName, string.Empty, string.Empty, string.Empty, null, string.Empty, string.Empty, false, string.Empty);
                details.Unsupported = true;
                return details;
            }
        }

        /// <summary>
        /// The order of the tests matters. Unsupported comes first, so such a file is never hidden.
        /// Next, a type switched off hides the file whatever its tool, so a downhole .bin with
        /// DoBIN off goes to hidden.
        /// </summary>
        private void Add(Details details)
        {
            if (details.Unsupported)
            {
                _ItemsUnsupported.Add(details);
            }
            else if (details.IsCMP ? !Program.DoCMP : !Program.DoBIN)
            {
                _ItemsHidden.Add(details);
            }
            else if (details.Downhole)
            {
                _ItemsDownhole.Add(details);
            }
            else
            {
                _ItemsSurface.Add(details);
            }
        }

        private void FillListView()
        {
            // Rows are rebuilt from the kept Details on every filter keystroke and every check
            // change. Downhole rows are appended after surface rows, and the sorter then orders
            // them all.
            IEnumerable<Details> rows = checkBoxDownhole.Checked ? _ItemsSurface.Concat(_ItemsDownhole) : _ItemsSurface;
            // BeginUpdate and EndUpdate stop the list from repainting for each added row.
            listView1.BeginUpdate();
            listView1.Items.Clear();
            listView1.Items.AddRange(rows.Where(x => x.Contains(textBoxFilter.Text)).Select(x => x.Item).ToArray());
            listView1.EndUpdate();
        }

        private void textBoxFilter_TextChanged(object sender, EventArgs e)
        {
            FillListView();
        }

        private void checkBoxDownhole_CheckedChanged(object sender, EventArgs e)
        {
            FillListView();
        }

        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // The same column again toggles the order; another column starts ascending.
            if (e.Column == _ColumnSorter.SortColumn)
            {
                _ColumnSorter.Order = (_ColumnSorter.Order == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
            }
            else
            {
                _ColumnSorter.SortColumn = e.Column;
                _ColumnSorter.Order = SortOrder.Ascending;
            }
            listView1.Sort();
            listView1.SetSortIcon(_ColumnSorter.SortColumn, _ColumnSorter.Order);
            // These values change only in memory here. They reach disk through Settings.Save in
            // Form1_FormClosed.
            Settings.Default.sortColumn = _ColumnSorter.SortColumn;
            Settings.Default.sortAscending = (_ColumnSorter.Order == SortOrder.Ascending);
        }

        /// <summary>
        /// Hands each chosen file's full path on: to the window given with /hwnd, else to the
        /// clipboard with /clip, else to standard output; then the window closes.
        /// </summary>
        private void listView1_ItemActivate(object sender, EventArgs e)
        {
            // Each row's Tag is read as its Details, and paths keep the order of SelectedItems.
            List<string> paths = listView1.SelectedItems.Cast<ListViewItem>().Select(x => ((Details)x.Tag).FileName).ToList();
            if (Program.HaveHwnd)
            {
                // One WM_COPYDATA message is sent for each path.
                paths.ForEach(SendPath);
            }
            else if (Program.UseClipboard)
            {
                Clipboard.SetText(String.Join(Environment.NewLine, paths));
            }
            else
            {
                paths.ForEach(Console.WriteLine);
            }
            // Closing leads to Form1_FormClosed, which saves the settings.
            Close();
        }

        private void SendPath(string path)
        {
            CopyDataStuff.IpcStruct message = new CopyDataStuff.IpcStruct();
            message.Message = path;
            CopyDataStuff.COPYDATASTRUCT data = new CopyDataStuff.COPYDATASTRUCT();
            // cbData is the marshalled size of the whole IpcStruct, not of the path alone.
            data.cbData = Marshal.SizeOf(message);
            // SendMessage returns only after the target window has handled the message, so freeing
            // the buffer in finally cannot pull it away while the message is still being read.
            data.lpData = Marshal.AllocHGlobal(data.cbData);
            try
            {
                Marshal.StructureToPtr(message, data.lpData, false);
                // The form's own Handle is passed as the sender of the message.
                CopyDataStuff.NativeMethod.SendMessage(new IntPtr(Program.Hwnd), CopyDataStuff.WM_COPYDATA, Handle, ref data);
            }
            finally
            {
                Marshal.FreeHGlobal(data.lpData);
            }
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            // RestorableForm.OnFormClosing has already captured WindowRestoreState, because
            // FormClosing runs before FormClosed.
            Settings.Default.windowState = WindowRestoreState;
            Settings.Default.filenameWidth = columnHeaderFile.Width;
            Settings.Default.companyWidth = columnHeaderCompany.Width;
            Settings.Default.uwiWidth = columnHeaderUWI.Width;
            // This hash is compared in Form1_Load on the next start to decide whether the three
            // stored widths are applied.
            Settings.Default.lastFolderHash = _Folder.GetHashCode();
            Settings.Default.Save();
        }
    }
}
