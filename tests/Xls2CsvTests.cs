/*
 * Runs the xls2csv program in-process with argument arrays, captures what it prints, and checks
 * either the CSV file it writes or its error message. Test parallelization is turned off because
 * Run changes the process-wide current directory and Console.Out.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class Xls2CsvTests
    {
        // Paths are relative: a plain argument that starts with '/' is read as an option.
        private static string Run(params string[] args)
        {
            // Makes the relative data paths and out.csv resolve against the test output folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                Assembly.Load("xls2csv").EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                // Restores the console even if the program throws.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Theory]
        [InlineData("data/header.xlsx", "/h", "", "Ann,\"Paris, France\",1|Bob,Oslo,2|Cy,Rome,3|")]
        [InlineData("data/header.xlsx", "/s", "Quotes", "\"He said \"\"hi\"\"\",\"Rome|Italy\"|")]
        [InlineData("data/two.xls", "/s", "Second", "S11,S12,S13,S14|S21,S22,S23,S24|S31,S32,S33,S34|S41,S42,S43,S44|")]
        [InlineData("data/two.xls", "/b", "R2C2 /e R3C3", "F22,F23|F32,F33|")]
        public void ConvertsSheetToCsv(string source, string option, string value, string expected)
        {
            // RemoveEmptyEntries drops the empty value, so "/h" gets no extra argument, while
            // "R2C2 /e R3C3" becomes three arguments.
            var args = (source + " out.csv " + option + " " + value).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // A successful conversion prints nothing.
            Assert.Equal("", Run(args));
            // Turning each line break into '|' lets the expected rows fit in one string, with a
            // trailing '|' after the last row.
            Assert.Equal(expected, File.ReadAllText("out.csv").Replace(Environment.NewLine, "|"));
        }

        [Theory]
        [InlineData("Filename required.")]
        [InlineData("Target filename required.", "data/two.xls")]
        [InlineData("Bad begin descriptor (R1C1 format):X9", "data/two.xls", "out.csv", "/b", "X9")]
        [InlineData("Bad end descriptor (R1C1 format):R1", "data/two.xls", "out.csv", "/e", "R1")]
        [InlineData("Improper command line syntax.", "data/two.xls", "out.csv", "/s")]
        [InlineData("Could not find file", "missing.xls", "out.csv")]
        public void PrintsErrorMessages(string message, params string[] args)
        {
            // StartsWith lets the printed message carry trailing text after the expected prefix.
            Assert.StartsWith(message, Run(args));
        }
    }
}
