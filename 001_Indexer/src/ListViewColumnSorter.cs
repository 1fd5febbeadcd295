/*
 * Orders list view rows for column-click sorting; the caller sets SortColumn and Order before a
 * sort. Rows must carry a Details object in Tag, because the date and serial columns compare
 * values taken from it. Other columns compare subitem text with a comparer fixed to the culture
 * that was current at construction.
 */
namespace Indexer
{
    using System;
    using System.Collections;
    using System.Threading;
    using System.Windows.Forms;

    public class ListViewColumnSorter : IComparer
    {
        /// <summary>
        /// This is an index into the row's subitems and must be valid for every row, or the text
        /// comparison throws.
        /// </summary>
        private int ColumnToSort;
        private SortOrder OrderOfSort;
        private Comparer ObjectCompare;

        // Methods
        public ListViewColumnSorter()
        {
            this.ColumnToSort = 0;
            this.OrderOfSort = SortOrder.None;
            this.ObjectCompare = new Comparer(Thread.CurrentThread.CurrentCulture);
        }

        public int Compare(object x, object y)
        {
            int compareResult;
            ListViewItem item = (ListViewItem)x;
            ListViewItem item2 = (ListViewItem)y;

            // Column 5 is the date column and compares the full DateTime rather than its displayed
            // short date.
            if (this.ColumnToSort == 5)
            {
                compareResult = DateTime.Compare(((Details)item.Tag).LastWriteTime, ((Details)item2.Tag).LastWriteTime);
            }
            else if (this.ColumnToSort == 2)
            {
                int iX;
                bool bOkX = int.TryParse(((Details)item.Tag).Serial, out iX);

                int iY;
                bool bOkY = int.TryParse(((Details)item2.Tag).Serial, out iY);

                // Numeric serials sort before non-numeric ones and compare as numbers, so 9 comes
                // before 12. Two non-numeric serials fall back to text.
                if (bOkX && !bOkY) { compareResult = -1; }
                else if (!bOkX && (bOkY == true)) { compareResult = 1; }
                else if (!bOkX && !bOkY) { compareResult = this.ObjectCompare.Compare(item.SubItems[this.ColumnToSort].Text, item2.SubItems[this.ColumnToSort].Text); }
                else { compareResult = this.ObjectCompare.Compare(iX, iY); }
            }
            else
            {
                var textX = item.SubItems[this.ColumnToSort].Text;
                var textY = item2.SubItems[this.ColumnToSort].Text;
                bool isNullOrEmptyX = String.IsNullOrEmpty(textX) || textX.IsNullOrWhiteSpace();
                bool isNullOrEmptyY = String.IsNullOrEmpty(textY) || textY.IsNullOrWhiteSpace();
                // Blank or whitespace-only cells go after non-blank ones in ascending order. The
                // result is negated for descending order, so they then come first.
                if (isNullOrEmptyX && !isNullOrEmptyY)
                {
                    compareResult = 1;
                }
                else if (isNullOrEmptyX && isNullOrEmptyY == true)
                {
                    compareResult = 0;
                }
                else if (!isNullOrEmptyX && isNullOrEmptyY == true)
                {
                    compareResult = -1;
                }
                else
                {
                    compareResult = this.ObjectCompare.Compare(textX, textY);
                }
            }

            if (this.OrderOfSort == SortOrder.Ascending)
            {
                return compareResult;
            }
            if (this.OrderOfSort == SortOrder.Descending)
            {
                return -compareResult;
            }
            // With Order set to None, every pair compares equal.
            return 0;
        }

        // Properties
        public int SortColumn
        {
            get
            {
                return this.ColumnToSort;
            }
            set
            {
                this.ColumnToSort = value;
            }
        }

        public SortOrder Order
        {
            get
            {
                return this.OrderOfSort;
            }
            set
            {
                this.OrderOfSort = value;
            }
        }
    }
}
