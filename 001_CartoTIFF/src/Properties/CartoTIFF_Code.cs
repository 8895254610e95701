using System;
using System.Collections.Generic;
using System.Text;

namespace CartoTIFF.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// A single shared instance wrapped by ApplicationSettingsBase.Synchronized, so access
        /// through Default goes through the synchronized wrapper.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}

namespace CartoTIFF {
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System;

    /// <summary>
    /// Reads and writes bytes and big-endian integers in one fixed-size array, with one cursor for
    /// both reads and writes. Mixing get and put calls on the same instance moves that one cursor.
    /// </summary>
    public class HttpBuffer {
        private byte[] buffer = null;
        /// <summary>
        /// Index of the next byte to read or write. Each call advances it by the number of bytes it
        /// handles.
        /// </summary>
        private int currentPos = 0;
        public HttpBuffer(int length) {
            buffer = new byte[length];
            currentPos = 0;
        }

        /// <summary>
        /// Copies the source, so later changes to the caller's array do not reach this buffer.
        /// </summary>
        public HttpBuffer(byte[] source) {
            buffer = new byte[source.Length];
            Array.Copy(source, buffer, source.Length);
            currentPos = 0;
        }

        public byte getByte() {
            return buffer[currentPos++];
        }

        /// <summary>
        /// Throws if fewer than length bytes remain, leaving the position unchanged.
        /// </summary>
        public Byte[] getBytes(int length) {
            byte[] Buffer = new byte[length];
            Array.Copy(buffer, currentPos, Buffer, 0, length);
            currentPos += length;
            return Buffer;
        }

        /// <summary>
        /// Reads most-significant byte first: bytes 0x01 0x02 give 0x0102 = 258. The reversal
        /// applies only on little-endian hosts.
        /// </summary>
        public UInt16 getUShort() {
            byte[] Buffer = new byte[2];
            Array.Copy(buffer, currentPos, Buffer, 0, 2);
            currentPos += 2;
            if (BitConverter.IsLittleEndian) Array.Reverse(Buffer);
            return BitConverter.ToUInt16(Buffer, 0);
        }

        public UInt32 getUInt() {
            byte[] Buffer = new byte[4];
            Array.Copy(this.buffer, currentPos, Buffer, 0, 4);
            currentPos += 4;
            if (BitConverter.IsLittleEndian) Array.Reverse(Buffer);
            return BitConverter.ToUInt32(Buffer, 0);
        }

        /// <summary>
        /// Writes the high byte first, the inverse of getUShort, so 258 is stored as 0x01 0x02.
        /// </summary>
        public void putUShort(UInt16 value) {
            byte[] Buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian) Array.Reverse(Buffer);
            Array.Copy(Buffer, 0, this.buffer, currentPos, 2);
            currentPos += 2;
        }

        public void putUInt(UInt32 value) {
            byte[] Buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian) Array.Reverse(Buffer);
            Array.Copy(Buffer, 0, this.buffer, currentPos, 4);
            currentPos += 4;
        }

        public void putByte(byte value) {
            buffer[currentPos++] = value;
        }
    }
}
