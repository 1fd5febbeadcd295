namespace Indexer
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using Indexer.Properties;

    /// <summary>
    /// Lists the data files of the folder named on the command line (else the current directory).
    /// </summary>
    public partial class Form1 : Utilities.RestorableForm
    {
        private string _Folder;

        // Methods
        public Form1()
        {
            InitializeComponent();
            _Folder = Path.GetFullPath(Program._Args.Count > 0 ? Program._Args[0] : Directory.GetCurrentDirectory());
            pathLabel1.Text = _Folder;
            WindowRestoreState = Settings.Default.windowState;
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            Settings.Default.windowState = WindowRestoreState;
            Settings.Default.Save();
        }
    }
}
