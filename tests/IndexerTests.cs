using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Indexer;
using Indexer.Properties;
using Utilities;
using Xunit;

namespace Tests
{
    public class IndexerTests
    {
        [Fact]
        public void WindowPlaceIsRestoredAndSavedOnClose()
        {
            Program._Args.Clear();
            Program._Args.Add("data");
            Settings.Default.windowState = new RestorableForm.WindowRestoreStateInfo { Bounds = new Rectangle(40, 50, 500, 300) };
            using (var form = new Form1())
            {
                form.Show();
                Assert.Equal(new Rectangle(40, 50, 500, 300), form.Bounds);
                Assert.Equal(Path.GetFullPath("data"), form.Controls.OfType<PathLabel>().Single().Text);
                form.Location = new Point(70, 80);
                form.Close();
            }
            Settings.Default.Reload();
            Assert.Equal(new Point(70, 80), Settings.Default.windowState.Bounds.Location);
        }
    }
}
