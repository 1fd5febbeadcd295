/*
 * Starts the Windows Forms application. It loads saved defaults into static flags, lets
 * command-line switches override them, collects the other arguments and then runs the main form.
 * The flags are global state that other classes read; for example, Details and IndexDoc read DoBIN
 * and DoCMP.
 */
namespace Indexer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security;
    using System.Windows.Forms;

    internal static class Program
    {

        internal static bool HaveHwnd { get; set; }
        internal static int Hwnd { get; set; }
        internal static bool ResetWidths { get; set; }
        internal static bool DoCMP { get; set; }
        internal static bool DoBIN { get; set; }
        internal static bool MultiSelect { get; set; }
        internal static bool UseClipboard { get; set; }
        internal static bool IncludeSubfolders { get; set; }
        internal static bool DumpUnsupported { get; set; }
        internal static bool SortByDate { get; set; }

        [STAThread]
        static void Main(string[] args)
        {
            DoBIN = Indexer.Properties.Settings.Default.doBin;
            DoCMP = Indexer.Properties.Settings.Default.doCmp;
            MultiSelect = Indexer.Properties.Settings.Default.multiSelect;
            IncludeSubfolders = Indexer.Properties.Settings.Default.subfolders;
            // Switches start with '/' and match case-sensitively. Unknown switches are ignored and
            // later ones win, so "/cmp /nocmp" leaves CMP off. Arguments without a slash are kept
            // in order in _Args.
            for (int i = 0; i < args.Count(); i++)
            {
                // /hwnd <hwnd> - send path to this window handle
                // /cmp
                if (args[i][0] == '/')
                {
                    switch (args[i].Substring(1))
                    {
                        case "hwnd":
                            HaveHwnd = true;
                            // /hwnd consumes the next argument and parses it as a decimal window
                            // handle.
                            Hwnd = int.Parse(args[++i]);
                            break;
                        case "reset":
                            ResetWidths = true;
                            break;
                        case "cmp":
                            DoCMP = true;
                            break;
                        case "nocmp":
                            DoCMP = false;
                            break;
                        case "bin":
                            DoBIN = true;
                            break;
                        case "nobin":
                            DoBIN = false;
                            break;
                        case "multi":
                            MultiSelect = true;
                            break;
                        case "clip":
                            UseClipboard = true;
                            break;
                        case "subfolders":
                            IncludeSubfolders = true;
                            break;
                        case "nosubfolders":
                            IncludeSubfolders = false;
                            break;
                        case "dump":
                            DumpUnsupported = true;
                            break;
                        case "bydate":
                            SortByDate = true;
                            break;
                    }
                }
                else
                {
                    _Args.Add(args[i]);
                }
            }

            if (ResetWidths)
            {
                // /reset zeroes the stored folder hash in memory only, since the settings are not
                // saved here.
                Indexer.Properties.Settings.Default.lastFolderHash = 0;
            }

            // Visual styles and the text rendering default must be set before the first window is
            // created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
        /// <summary>
        /// Holds the non-switch arguments in command-line order; Main fills it before the form
        /// runs.
        /// </summary>
        internal static List<string> _Args = new List<string>();
    }
}
