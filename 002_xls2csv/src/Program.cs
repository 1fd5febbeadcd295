/*
 * Converts one sheet of an Excel workbook into a comma-separated text file, driven entirely by
 * command-line arguments. Main first walks the arguments, collecting slash switches for a header
 * row, a sheet name and begin and end cells, and treating each other argument as a file name: the
 * first is the source and the second the target. Begin and end cells are parsed from R1C1 text
 * into one-based row and column limits. The workbook is then read whole into a DataSet, a sheet is
 * picked, and its rows are written within those limits, quoting cells as CSV requires.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Excel;

namespace xls2csv
{
    class Program
    {
        static void Main(string[] args)
        {
            // Positional arguments with surrounding quotes trimmed; only the first two are used
            // and any further ones are ignored.
            List<string> cmdArgs = new List<String>();

            bool is_header_row = false;
            string sheetName = string.Empty;
            string begin = string.Empty;
            string end = string.Empty;

            // Set by /e; this one flag turns on both the row stop and the column stop while
            // writing.
            bool is_toRow_exists = false;
            bool is_fromCell_exists = false;

            // One-based limits; a begin value of 0 means no limit, since the skip tests compare
            // with less-than.
            int fromRowIndex = 0;
            int fromColIndex = 0;
            int toRowIndex = 0;
            int toColIndex = 0;

            try
            {
                // Parse Arguments
                for (int i = 0; i < args.Length; i++)
                {
                    string arg = args[i];
                    if (String.IsNullOrEmpty(arg))
                        continue;

                    if (arg[0] == '/')
                    {
                        // Lowercasing lets /H and /Header match; a switch matching no case falls
                        // through and is ignored.
                        string param = arg.Substring(1).ToLower();

                        switch (param)
                        {
                                // First row holds the column names
                            case "h":
                            case "header":
                                is_header_row = true;
                                break;

                            case "s":
                            case "sheet":
                                // Value switches take the following argument by pre-incrementing
                                // i, so the loop skips it; a value switch given last makes
                                // args[++i] throw, which the catch below reports as a syntax
                                // error.
                                sheetName = args[++i].Trim('\"');
                                break;

                            case "b":
                            case "begin":
                                begin = args[++i];
                                is_fromCell_exists = true;
                                break;

                            case "e":
                            case "end":
                                end = args[++i];
                                is_toRow_exists = true;
                                break;
                        }

                    }
                    else
                    {
                        cmdArgs.Add(arg.Trim('\"'));
                    }
                }
            }
            catch (Exception)
            {
                Console.WriteLine("Improper command line syntax.");
                return;
            }

            if (cmdArgs.Count == 0)
            {
                Console.WriteLine("Filename required.");
                return;
            }

            if (cmdArgs.Count < 2)
            {
                Console.WriteLine("Target filename required.");
                return;
            }

            fromRowIndex = fromColIndex = toRowIndex = toColIndex = 0;
            // The pattern is not anchored, so it finds the first R<digits>C<digits> anywhere in
            // the text, in either case; "r3C2" gives row 3, column 2.
            Regex patternR1C1 = new Regex(@"[r]([0-9]+)[c]([0-9]+)", RegexOptions.IgnoreCase);

            if (is_fromCell_exists && (!string.IsNullOrEmpty(begin)))
            {
                Match matRC1;
                matRC1 = patternR1C1.Match(begin);
                if (matRC1.Success)
                {
                    fromRowIndex = int.Parse(matRC1.Groups[1].Value);
                    fromColIndex = int.Parse(matRC1.Groups[2].Value);
                }
                else
                {
                    Console.WriteLine("Bad begin descriptor (R1C1 format):" + begin);
                    return;
                }
            }

            if (is_toRow_exists && (!string.IsNullOrEmpty(end)))
            {
                Match matRC2;
                matRC2 = patternR1C1.Match(end);
                if (matRC2.Success)
                {
                    toRowIndex = int.Parse(matRC2.Groups[1].Value);
                    toColIndex = int.Parse(matRC2.Groups[2].Value);
                }
                else
                {
                    Console.WriteLine("Bad end descriptor (R1C1 format):" + end);
                    return;
                }
            }

            string sourceFileName = cmdArgs[0];

            DataSet ds = null;
            try
            {
                // The file is opened read-only while other readers may share it; an .xls extension
                // in any case selects the binary reader, and any other extension goes to the Open
                // XML reader.
                using (FileStream stream = File.Open(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (IExcelDataReader excelReader = Path.GetExtension(sourceFileName).ToLower().Equals(".xls") ? ExcelReaderFactory.CreateBinaryReader(stream) : ExcelReaderFactory.CreateOpenXmlReader(stream))
                {
                    // Set before AsDataSet so it applies to the read; when true the first sheet
                    // row becomes column names rather than data, so row numbering below starts at
                    // the next row.
                    excelReader.IsFirstRowAsColumnNames = is_header_row;
                    ds = excelReader.AsDataSet();
                }
            }
            catch (Exception ex)
            {
                // A read failure prints its message and leaves ds null, so no target is written.
                Console.WriteLine(ex.Message);
                ds = null;
            }

            if ((ds != null) && ds.Tables.Count > 0)
            {
                string targetFileName = cmdArgs[1];

                try
                {
                    DataTable dataTable;
                    // With no sheet name, or a workbook of one sheet, the first table is used even
                    // if a name was given. A name matching no table gives null, and the loop below
                    // then fails inside this try.
                    if (String.IsNullOrEmpty(sheetName) || (ds.Tables.Count == 1))
                    {
                        dataTable = ds.Tables[0];
                    }
                    else
                    {
                        dataTable = ds.Tables[sheetName];
                    }

                    int rSeq = 0;
                    // Any existing target is overwritten; ASCII encoding writes characters outside
                    // that range as '?'.
                    using (StreamWriter csvWriter = new StreamWriter(targetFileName, false, Encoding.ASCII))
                    {
                        foreach (DataRow row in dataTable.Rows)
                        {
                            // rSeq becomes the one-based row number before the test: for begin
                            // R3C2, rows 1 and 2 are skipped, while a begin row of 0 or 1 keeps
                            // every row.
                            if ((++rSeq) < fromRowIndex)
                                continue;
                            if (is_toRow_exists)
                            {
                                // The end row itself is written; with end R5C4 the loop breaks on
                                // row 6.
                                if (rSeq > toRowIndex)
                                    break;
                            }

                            int cSeq = 0;
                            {
                                foreach (var cell in row.ItemArray)
                                {
                                    // Columns use the same one-based count: with begin column 2
                                    // the first cell is skipped, and skipped cells produce no
                                    // separators.
                                    if ((++cSeq) < fromColIndex)
                                        continue;

                                    string cellVal = cell.ToString();

                                    // A value holding a comma, a quote or a line break is quoted,
                                    // with its quotes doubled.
                                    if (cellVal.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                                        cellVal = string.Format("\"{0}\"", cellVal.Replace("\"", "\"\""));

                                    // By the quoting rule, a cell holding 1,5 is written as "1,5"
                                    // and one holding a"b as "a""b".
                                    csvWriter.Write(cellVal);

                                    // no separator after the last cell of the row
                                    if (cSeq >= row.ItemArray.Length)
                                        break;

                                    // stop at the end column when an end cell is given
                                    if (is_toRow_exists)
                                        if (cSeq == toColIndex)
                                            break;

                                    // The comma comes only after both stop checks, so a row never
                                    // ends with a trailing separator.
                                    csvWriter.Write(",");
                                }
                                // Every kept row ends with a line break, even when the begin
                                // column skipped all of its cells.
                                csvWriter.WriteLine();
                            }
                        }//foreach row
                    }
                }
                catch (Exception ex)
                {
                    // Rows written before a failure stay in the target, since the writer is
                    // disposed as the exception leaves its using block.
                    Console.WriteLine(ex.Message);
                }
            }
        }
    }
}
