/*
 * Writes binary data through a BinaryWriter, either to a file that openbinary creates or
 * truncates, or to a writable MemoryStream the caller supplies. Every scalar Write catches its own
 * exception and shows it in a message box instead of throwing, so the caller carries on after a
 * failed write. List writers emit an Int32 count and then the elements, and the coordinate lists
 * put the colour's ARGB value between the two. A null list is written as a count of 0, the same as
 * an empty list. make_temp_file_copy closes the file, copies it to the autosave folder and reopens
 * it for appending, and while stream_diverted is set, byte lists are queued in temp_saved_lists
 * and replayed after the reopen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class binwriter
    {
        string filename = null;
        public FileStream fs = null;
        MemoryStream ms = null;
        BinaryWriter bw = null;
        StreamWriter sw = null;
        /// <summary>
        /// Holds the byte lists queued while the stream is diverted. The list objects themselves
        /// are stored, so a caller that changes one before the replay changes what is written.
        /// </summary>
        List<List<byte>> temp_saved_lists = new List<List<byte>>();
        /// <summary>
        /// Set only during make_temp_file_copy. It makes WriteByteList queue instead of write, and
        /// it stops a second copy from starting.
        /// </summary>
        bool stream_diverted = false;
        int currentversion = 1001;

        /// <summary>
        /// The name the error messages give: the file's, or filename when writing to a memory
        /// stream, where fs is null.
        /// </summary>
        string written_name
        {
            get { return fs != null ? fs.Name : filename; }
        }

        public binwriter()
        {
            // With an empty name, written_name gives an empty string in error messages whenever fs
            // is null.
            filename = "";
        }

        public binwriter(string name)
        {
            filename = name;
        }

        public bool make_temp_file_copy()
        {
            // A copy already in progress returns false and leaves everything as it is.
            if (stream_diverted)
            {
                return false;
            }

            // Starts with an empty queue, so only lists written during this copy are replayed.
            temp_saved_lists.Clear();

            stream_diverted = true;
            // The file is flushed and closed before the copy, so the copy holds every byte written
            // so far; close also releases any memory stream.
            close();

            string saveto = global.AutoSaveFilePath;
            // An empty autosave path falls back to RefDir. The file name is reference_ or rover_,
            // then postproc_current_time, then .ref or .rov; e.g. a rover log becomes rover_ plus
            // the current time plus .rov.
            if (saveto.Length == 0) saveto = global.RefDir();

            if (global.postproc_reference_logmode)
            {
                saveto = saveto + "\\reference_" + global.postproc_current_time + ".ref";
            }
            else
                saveto = saveto + "\\rover_" + global.postproc_current_time + ".rov";

            try
            {
                global.shortpause(1000);
                // File.Copy without an overwrite flag throws if the target file already exists,
                // which ends up in the catch below.
                File.Copy(filename, saveto);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: Saving the data under the filename: " + saveto + " has been unsuccessful because of exception: " + er.Message);
                // When the copy fails, the stream is still reopened and the queued data written.
                restart_stream_after_temp_copy();
                stream_diverted = false;
                // True is returned here too, so the result only tells whether a copy was
                // attempted.
                return true;
            }

            restart_stream_after_temp_copy();

            stream_diverted = false;

            return true;
        }

        /// <summary>
        /// Reopens the file in Append mode, which creates it if it is missing and positions at its
        /// end. Each queued byte list is then written, with its count prefix, in queue order after
        /// the data already in the file. make_temp_file_copy does not use the return value. If the
        /// open fails the queue is left untouched, and the next make_temp_file_copy clears it at
        /// its start.
        /// </summary>
        bool restart_stream_after_temp_copy()
        {
            try
            {
                fs = new FileStream(filename, FileMode.Append, FileAccess.Write);
                bw = new BinaryWriter(fs);
                bw.Seek(0, SeekOrigin.End);
            }
            catch (Exception ioe)
            {
                fs = null;
                bw = null;
                MessageBox.Show("Error re-opening file for writing binary. Exception:- " + ioe.Message);
                return false;
            }

            //re-write the saved bytes
            foreach (List<byte> lblist in temp_saved_lists)
            {
                List<byte> currentlist = lblist;
                            WriteByteListDirectly(ref currentlist);
                }

            // The queue is emptied after the replay so the same lists are not written twice.
            temp_saved_lists.Clear();

            return true;
        }

        public bool openbinary()
        {
            try
            {
                // FileMode.Create truncates an existing file, so opening a name already in use
                // discards its content.
                fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                bw = new BinaryWriter(fs);
            }
            catch (Exception ioe)
            {
                fs = null;
                bw = null;
                MessageBox.Show("Error opening file for writing binary. Exception:- " + ioe.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Points bw at the caller's stream, and writing starts at the stream's current position.
        /// fs is not set here, so getposition and setposition, which use fs, need a file opened
        /// with openbinary.
        /// </summary>
        public bool openmemorystreamtowriteto(ref MemoryStream ms)
        {
            //if there is a problem
            //close() will be run
            this.ms = ms;

            // A read-only stream is rejected before any writer is built on it.
            if (!ms.CanWrite)
            {
                this.ms = null;
                MessageBox.Show("Sorry the current memory stream is not writable!");
                return false;
            }

            try
            {
                bw = new BinaryWriter(ms);
            }
            catch (Exception er)
            {
                ms = null;
                bw = null;
                MessageBox.Show("Sorry there appears to be a problem opening the memorystream for writing. Exception:- " + er.Message);
                return false;
            }

            return true;
        }

        public bool open()
        {
            return openbinary();
        }

        public void close()
        {
            // bw is flushed before fs, and closing bw then closes its underlying stream.
            if(bw!=null)
            {
                bw.Flush();
                if (fs != null) fs.Flush();
                bw.Close();
            }

            if(sw!=null)
            {
                sw.Flush();
                sw.Close();
            }

            if (ms != null)
            {
                ms.Close();
            }


            // All handles are set to null, so a Write after close meets a null bw; the exception
            // is caught and shown like any other write error.
            ms = null;
            fs = null;
            bw = null;
            sw = null;
        }

        public void errorwrite()
        {
            close();
        }

        public long getposition()
        {
            // Needs a file opened with openbinary, because it reads fs, which memory-stream
            // writing does not set.
            return fs.Position;
        }

        public bool setposition(long position)
        {
            try
            {
                // The offset counts from the start of the file, and a failed seek is reported and
                // returns false.
                fs.Seek(position, SeekOrigin.Begin);
            }
            catch (Exception er)
            {
                MessageBox.Show("Failure to set position to " + position.ToString() + ". Exception: " + er.Message);
                return false;
            }
            return true;
        }

        public void Write(int x)
        {
            try
            {
                // Each scalar overload forwards to BinaryWriter, which writes fixed-size
                // little-endian values, e.g. an int as 4 bytes. Any exception is shown in a
                // message box and then swallowed.
                bw.Write(x);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: writing an integer to the file " + written_name + " has caused an exception:- " + er.Message);
            }
        }

        public void Write(bool x)
        {
            try
            {
                bw.Write(x);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: writing a boolean to the file " + written_name + " has caused an exception:- " + er.Message);
            }
        }

        public void Write(byte x)
        {
            try
            {
                bw.Write(x);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: writing a byte to the file " + written_name + " has caused an exception:- " + er.Message);
            }
        }

        public void Write(sbyte x)
        {
            try
            {
                bw.Write(x);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: writing a byte to the file " + written_name + " has caused an exception:- " + er.Message);
            }
        }

        /// <summary>
        /// Writes the first balen bytes one at a time, with no length prefix. A balen larger than
        /// ba.Length throws out of this loop, since only the per-byte Write catches exceptions.
        /// </summary>
        public void Write(byte[] ba, int balen)
        {
            for (int i = 0; i < balen; i++)
            {
                Write(ba[i]);
            }
        }

        public void Write(char x)
        {
            try
            {
                // BinaryWriter encodes a char with its text encoding, UTF-8 by default, so one
                // char can take more than one byte.
                bw.Write(x);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: writing a char to the file " + written_name + " has caused an exception:- " + er.Message);
            }
        }

        public void Write(uint x)
        {
            try
            {
                bw.Write(x);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: writing a UInt32 to the file " + written_name + " has caused an exception:- " + er.Message);
            }
        }

        public void Write(ushort x)
        {
            try
            {
                bw.Write(x);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: writing a UInt16 to the file " + written_name + " has caused an exception:- " + er.Message);
            }
        }

        public void Write(short x)
        {
            try
            {
                bw.Write(x);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: writing a Int16 to the file " + written_name + " has caused an exception:- " + er.Message);
            }
        }

        public void Write(double x)
        {
            try
            {
                bw.Write(x);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: writing a double to the file " + written_name + " has caused an exception:- " + er.Message);
            }
        }

        public void Write(float x)
        {
            try
            {
                bw.Write(x);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: writing a double to the file " + written_name + " has caused an exception:- " + er.Message);
            }
        }

        public void Write(long x)
        {
            try
            {
                bw.Write(x);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: writing an Int64 to the file " + written_name + " has caused an exception:- " + er.Message);
            }
        }

        public void Write(string x)
        {
            try
            {
                // BinaryWriter writes the string's byte length first, as a 7-bit encoded integer,
                // and then its UTF-8 bytes.
                bw.Write(x);
            }
            catch (Exception er)
            {
                MessageBox.Show("Error: writing a string to the file " + written_name + " has caused an exception:- " + er.Message);
            }
        }

        public void WriteStringList(ref List<string> list)
        {
            // A null list writes only a count of 0, so a reader cannot tell null from empty; the
            // same holds for every list writer below.
            if (list == null)
            {
                Write(0);
            }
            else
            {
                string s = "";
                Write(list.Count);
                for (int n = 0; n < list.Count; n++)
                {
                    s = list[n];
                    Write(s);
                }
            }
        }

        public void WriteIntList(ref List<int> list)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                Write(list.Count);
                for (int n = 0; n < list.Count; n++)
                {
                    Write(list[n]);
                }
            }
        }


        public void WriteUShort(ref List<ushort> list)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                Write(list.Count);
                for (int n = 0; n < list.Count; n++)
                {
                    Write(list[n]);
                }
            }
        }

        public void WriteInt16List(ref List<Int16> list)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                Write(list.Count);
                for (int n = 0; n < list.Count; n++)
                {
                    Write(list[n]);
                }
            }
        }

        public void WriteSByteList(ref List<sbyte> list)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                Write(list.Count);
                for (int n = 0; n < list.Count; n++)
                {
                    Write(list[n]);
                }
            }
        }

        public void WriteByteList(ref List<byte> list)
        {
            // Only byte lists are queued while the stream is diverted; every other Write goes
            // straight to bw.
            if (stream_diverted)
            {
                temp_saved_lists.Add(list);
            }
            else WriteByteListDirectly(ref list);

        }

        /// <summary>
        /// Skips the diversion check; restart_stream_after_temp_copy uses it for the replay.
        /// </summary>
        public void WriteByteListDirectly(ref List<byte> list)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                Write(list.Count);
                for (int n = 0; n < list.Count; n++)
                {
                    Write(list[n]);
                }
            }
        }

        public void WriteDoubleList(ref List<double> list)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                Write(list.Count);
                for (int n = 0; n < list.Count; n++)
                {
                    Write((double)list[n]);
                }
            }
        }

        public void WriteFloatList(ref List<float> list)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                Write(list.Count);
                for (int n = 0; n < list.Count; n++)
                {
                    Write((float)list[n]);
                }
            }
        }

        public void WriteCoordList(ref List<coord> list, System.Drawing.Color Col)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                // Layout: count, then the colour as an ARGB Int32, then x, y and z for each point,
                // each written with the Write overload that matches its type.
                Write(list.Count);
                Write(Col.ToArgb());

                for (int n = 0; n < list.Count; n++)
                {
                    Write(list[n].x);
                    Write(list[n].y);
                    Write(list[n].z);
                }
            }
        }

        public void WriteEarthCoordList(List<EarthCoordinate> list, System.Drawing.Color Col)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                Write(list.Count);
                Write(Col.ToArgb());

                for (int n = 0; n < list.Count; n++)
                {
                    Write(list[n].lat);
                    Write(list[n].lon);
                    Write(list[n].alt);
                }
            }
        }

        /// <summary>
        /// Same layout as WriteEarthCoordList, but each component is a 4-byte float, which keeps
        /// about seven significant digits.
        /// </summary>
        public void WriteEarthCoordList_as_Single_format(List<EarthCoordinate> list, System.Drawing.Color Col)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                Write(list.Count);
                Write(Col.ToArgb());

                for (int n = 0; n < list.Count; n++)
                {
                    Write((float)list[n].lat);
                    Write((float)list[n].lon);
                    Write((float)list[n].alt);
                }
            }
        }

        /// <summary>
        /// Writes the polyline as separate segments by repeating every interior point. For 4 points
        /// the count is 2*(4-1)=6 points. A list of fewer than 2 points has no segment and is written
        /// as an empty list, a count of 0 alone.
        /// </summary>
        public void WriteEarthCoordList_as_lines(List<EarthCoordinate> list, System.Drawing.Color Col)
        {
            if (list == null || list.Count < 2)
            {
                Write(0);
            }
            else
            {
                Write(2 * (list.Count - 1));
                Write(Col.ToArgb());

                for (int n = 0; n < list.Count; n++)
                {
                    Write(list[n].lat);
                    Write(list[n].lon);
                    Write(list[n].alt);
                    // Every point except the first and last is written twice, so each consecutive
                    // pair forms a segment: A,B,C becomes A,B,B,C, four points, as the count
                    // 2*(3-1) says.
                    if (n > 0 && n < list.Count - 1)
                    {
                        Write(list[n].lat);
                        Write(list[n].lon);
                        Write(list[n].alt);
                    }

                }

            }
        }

        public void WriteEarthCoordDiffList(ref List<EarthCoordinateDifferences> list, System.Drawing.Color Col)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                Write(list.Count);
                Write(Col.ToArgb());
                for (int n = 0; n < list.Count; n++)
                {
                    Write((double)list[n].lat);
                    Write((double)list[n].lon);
                    Write((double)list[n].alt);
                }
            }
        }

        public void WriteICoordList(ref List<IntegerEarthCoordinate> list, System.Drawing.Color Col)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                Write(list.Count);
                Write(Col.ToArgb());
                for (int n = 0; n < list.Count; n++)
                {
                    // Each component is cast to int, so every point takes 12 bytes after the count
                    // and colour.
                    Write((int)list[n].lat);
                    Write((int)list[n].lon);
                    Write((int)list[n].alt);
                }
            }
        }

        public void WriteOffsetPairList(List<offset_pair> list, System.Drawing.Color Col)
        {
            if (list == null)
            {
                Write(0);
            }
            else
            {
                Write(list.Count);
                Write(Col.ToArgb());
                for (int n = 0; n < list.Count; n++)
                {
                    // Two values per entry, dlat and dlon, with no altitude.
                    Write(list[n].dlat);
                    Write(list[n].dlon);
                }
            }
        }

    }
}
