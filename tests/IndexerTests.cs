using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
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
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "indexer-" + Guid.NewGuid().ToString("N"));

        public IndexerTests()
        {
            // The switches as Program.Main leaves them with none given.
            Program.DoCMP = true;
            Program.DoBIN = false;
            Program.MultiSelect = Program.UseClipboard = Program.HaveHwnd = false;
            Program.IncludeSubfolders = Program.DumpUnsupported = Program.SortByDate = false;
            Settings.Default.includeDownhole = false;
            Directory.CreateDirectory(_Folder);
            WriteDataFile("a.cmp", 9003, "12-345", "Acme", null);
            WriteDataFile("b.cmp", 9011, "9", "Bolt", "LONG-UWI-64");
            WriteDataFile("c.cmp", 1234, "A12", "Core", null);
            WriteDataFile("d.bin", 9003, "10", "Dyn", null);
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
            File.WriteAllText(Path.Combine(_Folder, name), "\u0001header\0" + xml + "\0trailer");
        }

        private Form1 Start()
        {
            Program._Args.Clear();
            Program._Args.Add(_Folder);
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        private static T Find<T>(Form form)
        {
            return form.Controls.OfType<T>().Single();
        }

        private static string[] Rows(Form form)
        {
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
            Settings.Default.Reload();
            Assert.Equal(new Point(70, 80), Settings.Default.windowState.Bounds.Location);
            using (Form1 form = Start())
            {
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
                Assert.Equal("12345", Find<ListView>(form).Items[0].SubItems[2].Text);
                Assert.Equal("LONG-UWI-64", Find<ListView>(form).Items[1].SubItems[4].Text);
                Find<CheckBox>(form).Checked = true;
                Assert.Equal(new[] { "a", "b", "c" }, Rows(form));
                Assert.True(Settings.Default.includeDownhole);
                form.Close();
            }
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
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                Start().Close();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal(Path.Combine(_Folder, "e.cmp") + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void SecondStartUsesCacheForUnchangedFiles()
        {
            Start().Close();
            // An unchanged write time keeps the cached entry, a newer one has the file read again.
            string a = Path.Combine(_Folder, "a.cmp");
            DateTime written = File.GetLastWriteTime(a);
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
            doc.Refresh(new[] { new Details(unsupported, "", "", "", null, "", "", false, "") { Unsupported = true }, new Details(supported, "1", "9003 v2", "", null, "", "", false, "") });
            for (int pass = 0; pass < 2; pass++)
            {
                List<Details> surface = new List<Details>(), downhole = new List<Details>(), unsupportedItems = new List<Details>(), hidden = new List<Details>();
                doc.PrepareListViewItems(_Folder + Path.DirectorySeparatorChar, false, surface, downhole, unsupportedItems, hidden);
                Assert.Equal(supported, surface.Single().FileName);
                Assert.Equal(unsupported, unsupportedItems.Single().FileName);
                doc.Refresh(unsupportedItems.Concat(surface));
            }
        }
    }
}
