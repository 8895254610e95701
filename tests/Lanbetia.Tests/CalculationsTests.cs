/*
 * Tests Form1's calculation step, which reads and rewrites Calculations.dat in Form1's assembly
 * folder once a Form1 has been created. Run writes the input, creates and disposes a Form1, reads
 * the lines back and deletes the file, so no test sees another's data.
 */
using System.IO;
using Xunit;

namespace Lanbetia.Tests
{
    public class CalculationsTests
    {
        static string DataFile
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "Calculations.dat"); }
        }

        static string[] Run(string contents)
        {
            File.WriteAllText(DataFile, contents);
            new Form1().Dispose();
            string[] lines = File.ReadAllLines(DataFile);
            File.Delete(DataFile);
            return lines;
        }

        [Fact]
        public void StampsTheReferenceAndRoundsFieldThree()
        {
            // the layout extenddatacontrol.DoCalculations writes: N, N fields, easting, northing, height
            string[] lines = Run("4\n\nB\n12.7\nD\n512345.678\n4237890.123\n45.600\n");
            // Field 1 is empty, so it is given the last four digits of the rounded easting (512346
            // gives 2346), a dot, and those of the rounded northing (4237890 gives 7890); field 3,
            // 12.7, rounds to 13.
            Assert.Equal(new[] { "4", "2346.7890", "B", "13", "D", "512345.678", "4237890.123", "45.600" }, lines);
        }

        [Fact]
        public void KeepsAFilledReferenceAndPadsShortDigits()
        {
            string[] lines = Run("3\nA1\nB\n7\n10045.2\n20012.9\n1.0\n");
            Assert.Equal(new[] { "3", "A1", "B", "7", "10045.2", "20012.9", "1.0" }, lines);
            // Easting 10045.2 rounds to 10045, giving 0045; northing 20012.9 rounds to 20013,
            // giving 0013.
            lines = Run("3\n\nB\n7\n10045.2\n20012.9\n1.0\n");
            Assert.Equal("0045.0013", lines[1]);
        }

        [Fact]
        public void LeavesATooShortFileAsItWas()
        {
            // fewer than three fields: field 3 is missing, so nothing is rewritten
            string[] lines = Run("2\n\nB\n512345.678\n4237890.123\n45.600\n");
            Assert.Equal("", lines[1]);
        }
    }
}
