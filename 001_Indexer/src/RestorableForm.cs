namespace Utilities
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A form that puts itself back at the place, size and state kept in WindowRestoreState when
    /// it loads, and captures them there when it closes; a minimized form is kept as normal.
    /// </summary>
    public class RestorableForm : Form
    {
        // Properties
        public WindowRestoreStateInfo WindowRestoreState { get; set; }

        // Methods
        protected override void OnLoad(EventArgs e)
        {
            if (WindowRestoreState != null)
            {
                StartPosition = FormStartPosition.Manual;
                Bounds = WindowRestoreState.Bounds;
                if (WindowRestoreState.WindowState == FormWindowState.Maximized)
                {
                    WindowState = FormWindowState.Maximized;
                }
            }
            base.OnLoad(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            WindowRestoreState = new WindowRestoreStateInfo();
            WindowRestoreState.Bounds = (WindowState == FormWindowState.Normal) ? Bounds : RestoreBounds;
            WindowRestoreState.WindowState = (WindowState == FormWindowState.Maximized) ? FormWindowState.Maximized : FormWindowState.Normal;
            base.OnFormClosing(e);
        }

        // Nested Types
        [Serializable]
        public class WindowRestoreStateInfo
        {
            public Rectangle Bounds;
            public FormWindowState WindowState;
        }
    }
}
