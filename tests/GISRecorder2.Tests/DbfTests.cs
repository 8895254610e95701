/*
 * Writes small dBase files byte by byte into the temp folder and checks that DBFreader turns them
 * into a DataTable with the expected column names, types, row count and values. Both tests write
 * the same layout: a 32-byte header, one 32-byte descriptor per field through Field, a 0x0D
 * terminator, fixed-width records that each start with a one-byte deletion flag, and a 0x1A end
 * marker.
 */
using System.Data;
using System.IO;
using System.Text;
using Shapes;
using Tests.Shared;
using Xunit;

namespace GISRecorder2.Tests
{
    public class DbfTests
    {
        /// <summary>A dBase III file: one text field NAME(10) and one number field DEPTH(8,2).</summary>
        static void WriteSample(string path)
        {
            using (var bw = new BinaryWriter(File.Create(path)))
            {
                // A version byte followed by the three bytes of the last-update date.
                bw.Write((byte)3); bw.Write((byte)126); bw.Write((byte)12); bw.Write((byte)13);
                bw.Write(2);                        // records
                // Header length is the 32-byte header, 32 bytes per field and the terminator: 32 +
                // 64 + 1 = 97.
                bw.Write((ushort)(32 + 2 * 32 + 1));
                // Record length is the deletion flag plus the field widths, 1 + 10 + 8 = 19, which
                // matches each ASCII record below (a space, "Well A" padded to 10, "   12.50"
                // padded to 8).
                bw.Write((ushort)(1 + 10 + 8));
                // Zero-fills the remainder so the header totals 32 bytes: 4 + 4 + 2 + 2 + 20.
                bw.Write(new byte[20]);
                Field(bw, "NAME", 'C', 10, 0);
                Field(bw, "DEPTH", 'N', 8, 2);
                bw.Write((byte)13);
                bw.Write(Encoding.ASCII.GetBytes(" Well A       12.50"));
                bw.Write(Encoding.ASCII.GetBytes(" Well B        3.25"));
                bw.Write((byte)0x1A);
            }
        }

        static void Field(BinaryWriter bw, string name, char type, byte length, byte decimals)
        {
            // The name is zero-padded to 11 bytes, and each descriptor totals 11 + 1 + 4 + 1 + 1 +
            // 14 = 32 bytes.
            byte[] n = new byte[11];
            Encoding.ASCII.GetBytes(name).CopyTo(n, 0);
            bw.Write(n); bw.Write((byte)type); bw.Write(new byte[4]); bw.Write(length); bw.Write(decimals); bw.Write(new byte[14]);
        }

        [Fact]
        public void ReadsTheRecordsOfADbf()
        {
            string path = Path.Combine(Path.GetTempPath(), "gisrecorder2-sample.dbf");
            WriteSample(path);

            DataTable table = new DBFreader(path).ReadRawDBFfile();
            Assert.Equal(new[] { "NAME", "DEPTH" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName });
            // A numeric field with two decimals is expected to come back as a decimal column, not
            // a double.
            Assert.Equal(typeof(decimal), table.Columns[1].DataType);
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("Well B", table.Rows[1][0].ToString().Trim());
            Assert.Equal(3.25m, table.Rows[1][1]);

        }

        /// <summary>A FoxPro record: date-time TAKEN(8), integer COUNT(4), unset logical DONE(1), text NAME(10).</summary>
        [Fact]
        public void ReadsTheFieldsThatFollowBinaryAndUnsetFields()
        {
            string path = Path.Combine(Path.GetTempPath(), "gisrecorder2-foxpro.dbf");
            using (var bw = new BinaryWriter(File.Create(path)))
            {
                bw.Write((byte)0x30); bw.Write((byte)126); bw.Write((byte)12); bw.Write((byte)13);
                bw.Write(1);                        // records
                bw.Write((ushort)(32 + 4 * 32 + 1));
                // 1 + 8 + 4 + 1 + 10 = 24 bytes, the same widths the record on the next lines
                // writes.
                bw.Write((ushort)(1 + 8 + 4 + 1 + 10));
                bw.Write(new byte[20]);
                Field(bw, "TAKEN", 'T', 8, 0);
                Field(bw, "COUNT", 'I', 4, 0);
                Field(bw, "DONE", 'L', 1, 0);
                Field(bw, "NAME", 'C', 10, 0);
                bw.Write((byte)13);
                // In order: the deletion flag, eight zero bytes for the date-time, the integer 7
                // as four little-endian bytes, a space for the unset logical, and the 10-byte
                // name.
                bw.Write((byte)' '); bw.Write(new byte[8]); bw.Write(7); bw.Write((byte)' '); bw.Write(Encoding.ASCII.GetBytes("Well A    "));
                bw.Write((byte)0x1A);
            }

            DataTable table = null;
            Ui.Answering(() => table = new DBFreader(path).ReadRawDBFfile());
            Assert.Equal(1, table.Rows.Count);
            Assert.Equal(7, table.Rows[0]["COUNT"]);
            // A blank logical is expected as DBNull rather than false, and the fields after the
            // binary ones must still line up.
            Assert.Equal(System.DBNull.Value, table.Rows[0]["DONE"]);
            Assert.Equal("Well A", table.Rows[0]["NAME"].ToString().Trim());
        }
    }
}
