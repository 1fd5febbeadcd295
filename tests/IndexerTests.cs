/*
 * xUnit tests that drive Form1 as a user would. The constructor resets the Program switches and
 * settings, then fills a fresh temporary folder with four data files carrying serialized IndexInfo
 * and one without. Dispose deletes that folder. Start passes the folder as the only argument and
 * shows a new Form1, so Form1_Load indexes the folder before Start returns. Helpers find controls
 * by type, raise protected ListView events through reflection, and capture standard output at the
 * file-descriptor level through libc dup and dup2. The tests cover listing, filtering, sorting and
 * its persistence, cache reuse, and the three ways activated paths are handed on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using Indexer;
using Indexer.Properties;
using Utilities;
using Xunit;

namespace Tests
{
    public class IndexerTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder and
        /// therefore its own cache entries.
        /// </summary>
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "indexer-" + Guid.NewGuid().ToString("N"));

        public IndexerTests()
        {
            // The switches as Program.Main leaves them with none given.
            Program.DoCMP = true;
            Program.DoBIN = false;
            Program.MultiSelect = Program.UseClipboard = Program.HaveHwnd = false;
            Program.IncludeSubfolders = Program.DumpUnsupported = Program.SortByDate = false;
            Settings.Default.includeDownhole = false;
            Settings.Default.sortColumn = 0;
            Settings.Default.sortAscending = true;
            Directory.CreateDirectory(_Folder);
            // ListsSurfaceToolsAndDownholeOnlyWhenIncluded expects a and b (tools 9003 and 9011)
            // as surface rows and c (tool 1234) as downhole. d.bin stays hidden while DoBIN is
            // false.
            WriteDataFile("a.cmp", 9003, "12-345", "Acme", null);
            WriteDataFile("b.cmp", 9011, "9", "Bolt", "LONG-UWI-64");
            WriteDataFile("c.cmp", 1234, "A12", "Core", null);
            WriteDataFile("d.bin", 9003, "10", "Dyn", null);
            // The SortByDate check expects c's serial, A12, to be last in newest-first order.
            File.SetLastWriteTime(Path.Combine(_Folder, "c.cmp"), DateTime.Now.AddDays(-2));
            // This file has no "<IndexInfo", so ReadDetails marks it unsupported.
            File.WriteAllText(Path.Combine(_Folder, "e.cmp"), "no index info here");
        }

        public void Dispose()
        {
            Directory.Delete(_Folder, true);
        }

        private void WriteDataFile(string name, int toolID, string serial, string company, string uwi64)
        {
            IndexInfo info = new IndexInfo { toolID = toolID, toolVersion = 2, serial = serial, company = company, uwi = "UWI-" + name, uwi64 = uwi64 };
            StringWriter xml = new StringWriter();
            new XmlSerializer(typeof(IndexInfo)).Serialize(xml, info);
            // The serializer's XML declaration comes before "<IndexInfo", so ReadDetails skips it.
            // The NULs and framing text imitate a binary file around the element.
            File.WriteAllText(Path.Combine(_Folder, name), "\u0001header\0" + xml + "\0trailer");
        }

        private Form1 Start()
        {
            Program._Args.Clear();
            Program._Args.Add(_Folder);
            Form1 form = new Form1();
            // Show raises Load, so indexing runs synchronously here.
            form.Show();
            return form;
        }

        private static T Find<T>(Form form)
        {
            // Single throws unless the form holds exactly one control of that type.
            return form.Controls.OfType<T>().Single();
        }

        [DllImport("libc")]
        private static extern int dup(int fd);
        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);

        /// <summary>
        /// What is written to the process's standard output, by Console or by native code, while
        /// the action runs.
        /// </summary>
        private static string StandardOutput(Action action)
        {
            string file = Path.GetTempFileName();
            // File descriptor 1 is saved and then pointed at the temporary file, so writes from
            // native code are captured as well as Console writes.
            int saved = dup(1);
            using (FileStream stream = new FileStream(file, FileMode.Create))
            {
                // On Unix the SafeFileHandle value is the file descriptor itself.
                dup2((int)stream.SafeFileHandle.DangerousGetHandle(), 1);
                try
                {
                    action();
                }
                finally
                {
                    // Buffered Console text is flushed into the file before descriptor 1 is
                    // restored. Doing this in finally restores it even when the action throws.
                    Console.Out.Flush();
                    dup2(saved, 1);
                }
            }
            // The file is read only after the using block has closed the stream.
            string text = File.ReadAllText(file);
            File.Delete(file);
            return text;
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // Invoking ListView's protected OnX method raises the event as a user action would, so
            // Form1's handlers run.
            typeof(ListView).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        private static void Activate(Form1 form, params string[] names)
        {
            ListView list = Find<ListView>(form);
            foreach (ListViewItem item in list.Items)
            {
                // Rows are matched by their Text, which is the file name without path or extension
                // (for example "a"). Every other row is deselected.
                item.Selected = names.Contains(item.Text);
            }
            Raise(list, "OnItemActivate", EventArgs.Empty);
        }

        private static string[] Serials(Form form)
        {
            // Sub-item 2 is the Serial column.
            return Find<ListView>(form).Items.Cast<ListViewItem>().Select(x => x.SubItems[2].Text).ToArray();
        }

        private static string[] Rows(Form form)
        {
            // Sorting makes these assertions independent of the view's sort order.
            return Find<ListView>(form).Items.Cast<ListViewItem>().Select(x => x.Text).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void WindowPlaceAndColumnWidthsAreRestored()
        {
            Settings.Default.windowState = new RestorableForm.WindowRestoreStateInfo { Bounds = new Rectangle(40, 50, 500, 300) };
            using (Form1 form = Start())
            {
                Assert.Equal(new Rectangle(40, 50, 500, 300), form.Bounds);
                Assert.Equal(_Folder, Find<PathLabel>(form).Text);
                form.Location = new Point(70, 80);
                Find<ListView>(form).Columns[0].Width = 123;
                form.Close();
            }
            // Reload drops the in-memory values and reads the saved ones, which shows that
            // Form1_FormClosed wrote them.
            Settings.Default.Reload();
            Assert.Equal(new Point(70, 80), Settings.Default.windowState.Bounds.Location);
            using (Form1 form = Start())
            {
                // The saved width is used because the folder hash matches.
                Assert.Equal(123, Find<ListView>(form).Columns[0].Width);
                form.Close();
            }
        }

        [Fact]
        public void ListsSurfaceToolsAndDownholeOnlyWhenIncluded()
        {
            using (Form1 form = Start())
            {
                Assert.Equal(new[] { "a", "b" }, Rows(form));
                // Items[0] is a, because the sort is by column 0 ascending. The test expects the
                // serial written as "12-345" to show as "12345".
                Assert.Equal("12345", Find<ListView>(form).Items[0].SubItems[2].Text);
                Assert.Equal("LONG-UWI-64", Find<ListView>(form).Items[1].SubItems[4].Text);
                Find<CheckBox>(form).Checked = true;
                Assert.Equal(new[] { "a", "b", "c" }, Rows(form));
                // The data binding uses OnPropertyChanged, so checking the box updates the setting
                // at once.
                Assert.True(Settings.Default.includeDownhole);
                form.Close();
            }
            // includeDownhole is still true in memory from the check above, so c is shown together
            // with d.
            Program.DoBIN = true;
            using (Form1 form = Start())
            {
                Assert.Equal(new[] { "a", "b", "c", "d" }, Rows(form));
                Assert.Equal(SystemColors.Info, Find<ListView>(form).Items.Cast<ListViewItem>().Single(x => x.Text == "a").BackColor);
                form.Close();
            }
        }

        [Fact]
        public void FilterShowsOnlyMatchingRows()
        {
            using (Form1 form = Start())
            {
                Find<TextBox>(form).Text = "bolt";
                // The filter is expected to ignore case, so "bolt" matches Bolt.
                Assert.Equal(new[] { "b" }, Rows(form));
                Find<TextBox>(form).Text = "nothing holds this";
                Assert.Empty(Rows(form));
                Find<TextBox>(form).Text = "";
                Assert.Equal(new[] { "a", "b" }, Rows(form));
                form.Close();
            }
        }

        [Fact]
        public void DumpPrintsUnsupportedFiles()
        {
            Program.DumpUnsupported = true;
            Assert.Equal(Path.Combine(_Folder, "e.cmp") + "\n", StandardOutput(() => Start().Close()));
        }

        [Fact]
        public void SecondStartUsesCacheForUnchangedFiles()
        {
            Start().Close();
            // An unchanged write time keeps the cached entry, a newer one has the file read again.
            string a = Path.Combine(_Folder, "a.cmp");
            DateTime written = File.GetLastWriteTime(a);
            // a keeps its old write time, so its cached serial 12345 must still show. b is newer
            // and must be read again as 888. d is deleted, and with DoBIN on it would appear if it
            // were still cached.
            WriteDataFile("a.cmp", 9003, "777", "Acme", null);
            File.SetLastWriteTime(a, written);
            WriteDataFile("b.cmp", 9011, "888", "Bolt", null);
            File.SetLastWriteTime(Path.Combine(_Folder, "b.cmp"), written.AddMinutes(1));
            File.Delete(Path.Combine(_Folder, "d.bin"));
            Program.DoBIN = true;
            using (Form1 form = Start())
            {
                Assert.Equal(new[] { "a", "b" }, Rows(form));
                Assert.Equal(new[] { "12345", "888" }, Find<ListView>(form).Items.Cast<ListViewItem>().Select(x => x.SubItems[2].Text).OrderBy(x => x));
                form.Close();
            }
        }

        [Fact]
        public void CacheMatchesFolderAndKeepsUnsupportedEntries()
        {
            string supported = Path.Combine(_Folder, "a.cmp");
            string unsupported = Path.Combine(_Folder, "e.cmp");
            IndexDoc doc = new IndexDoc();
            // The cache is filled directly, without a form.
            doc.Refresh(new[] { new Details(unsupported, "", "", "", null, "", "", false, "") { Unsupported = true }, new Details(supported, "1", "9003 v2", "", null, "", "", false, "") });
            for (int pass = 0; pass < 2; pass++)
            {
                List<Details> surface = new List<Details>(), downhole = new List<Details>(), unsupportedItems = new List<Details>(), hidden = new List<Details>();
                // The second pass checks that the entries survive a Refresh with the lists that
                // PrepareListViewItems produced.
                doc.PrepareListViewItems(_Folder + Path.DirectorySeparatorChar, false, surface, downhole, unsupportedItems, hidden);
                Assert.Equal(supported, surface.Single().FileName);
                Assert.Equal(unsupported, unsupportedItems.Single().FileName);
                doc.Refresh(unsupportedItems.Concat(surface));
            }
        }

        [Fact]
        public void ColumnClickSortsTogglesAndIsKept()
        {
            Settings.Default.includeDownhole = true;
            Program.DoBIN = true;
            using (Form1 form = Start())
            {
                Raise(Find<ListView>(form), "OnColumnClick", new ColumnClickEventArgs(2));
                // The expected order puts numbers in numeric order ahead of text.
                Assert.Equal(new[] { "9", "10", "12345", "A12" }, Serials(form));
                Raise(Find<ListView>(form), "OnColumnClick", new ColumnClickEventArgs(2));
                Assert.Equal(new[] { "A12", "12345", "10", "9" }, Serials(form));
                form.Close();
            }
            using (Form1 form = Start())
            {
                // The toggled descending serial sort stays in Settings.Default, so the next form
                // starts with it.
                Assert.Equal(new[] { "A12", "12345", "10", "9" }, Serials(form));
                form.Close();
            }
            // SortByDate overrides the saved serial sort.
            Program.SortByDate = true;
            using (Form1 form = Start())
            {
                Assert.Equal("A12", Serials(form).Last());
                form.Close();
            }
        }

        [Fact]
        public void ActivatedRowsGoToStandardOutputAndTheWindowCloses()
        {
            Program.MultiSelect = true;
            Form1 form = Start();
            Assert.Equal(Path.Combine(_Folder, "a.cmp") + "\n" + Path.Combine(_Folder, "b.cmp") + "\n", StandardOutput(() => Activate(form, "a", "b")));
            // Closing a form that was shown with Show disposes it.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ActivatedRowGoesToClipboard()
        {
            Program.UseClipboard = true;
            Activate(Start(), "b");
            Assert.Equal(Path.Combine(_Folder, "b.cmp"), Clipboard.GetText());
        }

        [Fact]
        public void ActivatedRowGoesToWindowAsCopyData()
        {
            Program.HaveHwnd = true;
            Program.Hwnd = 1234;
            // The test expects the SendMessage used here to report the target handle and the path
            // on standard output.
            Assert.Equal("WM_COPYDATA to 1234: " + Path.Combine(_Folder, "a.cmp") + "\n", StandardOutput(() => Activate(Start(), "a")));
        }
    }
}
