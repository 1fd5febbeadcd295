/*
 * A label that keeps a fixed size and draws its text shortened with a path ellipsis to fit.
 */
namespace Indexer
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.Versioning;
    using System.Security.Permissions;
    using System.Windows.Forms;

    internal class PathLabel : Label
    {
        // Properties
        [Browsable(false)]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                // Any assignment forces false, so the label never grows to fit long paths.
                base.AutoSize = false;
            }
        }

        // Methods
        protected override void OnPaint(PaintEventArgs e)
        {
            // PathEllipsis drops middle parts of a long path to fit the client area. The text is
            // also centred vertically.
            TextFormatFlags flags = TextFormatFlags.PathEllipsis | TextFormatFlags.TextBoxControl | TextFormatFlags.VerticalCenter;
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ClientRectangle, this.ForeColor, flags);
        }
    }

}
