/*
 * Collects string helpers and a list view header helper. IsNullOrWhiteSpace and the Base64 pair
 * extend string. The index cache stores file names and other text as Base64 of UTF-8 bytes, so any
 * character survives in XML attributes. SetSortIcon talks to the native header control through two
 * SendMessage overloads and the HDITEM struct, which must match the native field order.
 */
namespace Indexer
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using System.Security.Permissions;
    using System.Text;
    using System.Windows.Forms;

    public static class Extensions
    {
        // Methods
        [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, CharSet = CharSet.Auto, EntryPoint="SendMessage", ExactSpelling=false, PreserveSig=true, SetLastError=true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", CallingConvention = CallingConvention.Winapi, CharSet = CharSet.Auto, EntryPoint="SendMessage", ExactSpelling=false, PreserveSig=true, SetLastError=true)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, ref HDITEM lParam);

        /// <summary>
        /// Can be called on a null reference because it is an extension method. Null, empty and
        /// all-whitespace strings all give true.
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string value)
        {
            if (value == null) return true;
            for (var i = 0; i < value.Length; ++i)
            {
                if (!Char.IsWhiteSpace(value[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Null or empty gives an empty string. Otherwise the UTF-8 bytes are turned into Base64,
        /// e.g. "Hi" becomes "SGk=".
        /// </summary>
        public static string Encode64(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            byte[] utf8Bytes = Encoding.UTF8.GetBytes(str);
            return Convert.ToBase64String(utf8Bytes);
        }

        /// <summary>
        /// Reverses Encode64, and empty input gives empty output. Text that is not valid Base64
        /// makes Convert.FromBase64String throw FormatException.
        /// </summary>
        public static string Decode64(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            byte[] utf8Bytes = Convert.FromBase64String(str);
            return Encoding.UTF8.GetString(utf8Bytes);
        }

        public const int LVM_FIRST = 0x1000;
        /// <summary>
        /// Works out to 0x101F; this message returns the list view's header control handle.
        /// </summary>
        public const int LVM_GETHEADER = LVM_FIRST + 31;

        public const int HDM_FIRST = 0x1200;
        public const int HDM_GETITEM = HDM_FIRST + 11;
        public const int HDM_SETITEM = HDM_FIRST + 12;

        /// <summary>
        /// Each column's format is read first and written back with only the sort bits changed, so
        /// alignment and other format bits are kept. The chosen column gets the up or down arrow,
        /// with the opposite bit cleared. Every other column has both bits cleared, and so do all
        /// columns when order is None or the index is out of range. A zero return from either
        /// message raises Win32Exception from the last Win32 error.
        /// </summary>
        public static void SetSortIcon(this ListView listViewControl, int columnIndex, SortOrder order)
        {
            // Get the header control
            IntPtr columnHeader = SendMessage(listViewControl.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);

            for (int columnNumber = 0; columnNumber <= listViewControl.Columns.Count - 1; columnNumber++)
            {
                IntPtr columnPtr = new IntPtr(columnNumber);

                // Use the HDM_GETITEM header message to retrieve
                // current HDITEM settings from the header control
                HDITEM item = new HDITEM();
                // Only the fmt field is requested and later written back, so the rest of the
                // struct can stay at its defaults.
                item.mask = HDITEM.Mask.Format;
                if (SendMessage(columnHeader, HDM_GETITEM, columnPtr, ref item) == IntPtr.Zero)
                {
                    throw new Win32Exception();
                }
                // Update HDITEM format to show no sort icon
                if (order != SortOrder.None && columnNumber == columnIndex)
                {
                    switch (order)
                    {
                        case SortOrder.Ascending:
                            {
                                item.fmt &= ~HDITEM.Format.SortDown;
                                item.fmt |= HDITEM.Format.SortUp;
                                break;
                            }
                        case SortOrder.Descending:
                            {
                                item.fmt &= ~HDITEM.Format.SortUp;
                                item.fmt |= HDITEM.Format.SortDown;
                                break;
                            }
                    }
                }
                else
                {
                    item.fmt &= ~HDITEM.Format.SortDown & ~HDITEM.Format.SortUp;
                }
                // Use the HDM_SETITEM header message to update
                // current HDITEM settings on the header control
                if (SendMessage(columnHeader, HDM_SETITEM, columnPtr, ref item) == IntPtr.Zero)
                {
                    throw new Win32Exception();
                }
            }
        }

        /// <summary>
        /// Field order and types follow the native HDITEM layout, because the struct is passed by
        /// reference straight to SendMessage.
        /// </summary>
        public struct HDITEM
        {
            public Mask mask;
            public int cxy;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pszText;
            public IntPtr hbm;
            public int cchTextMax;
            public Format fmt;
            public IntPtr lParam;
            public int iImage;
            public int iOrder;
            public uint type;
            public IntPtr pvFilter;
            public uint state;
            [Flags]
            public enum Format
            {
                SortDown = 0x200,
                SortUp = 0x400
            }
            [Flags]
            public enum Mask
            {
                Format = 4
            }
        }
    }
}
