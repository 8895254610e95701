using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace GISRecorderMobile
{
    /// <summary>
    /// Mirrors the four-byte Win32 BLENDFUNCTION, so the field order and byte sizes must not
    /// change.
    /// </summary>
    public struct BlendFunction
    {
        //   BlendOp 
        //     The source blend operation. This member can be AC_SRC_OVER.
        public byte BlendOp;
        //
        //   BlendFlags 
        //     Must be zero.
        public byte BlendFlags;
        //
        //   SourceConstantAlpha 
        //     An alpha value that is applied to the entire source bitmap. If you set
        //     SourceConstantAlpha to 0, it is assumed that your image is transparent.
        //     Set the SourceConstantAlpha value to 255 (opaque) when you only want
        //     to use per-pixel alpha values.
        public byte SourceConstantAlpha;

        //   AlphaFormat 
        //     AC_SRC_ALPHA is set when the bitmap has an Alpha channel (that is, per-pixel
        //     alpha).
        public byte AlphaFormat;
    }
    /// <summary>
    /// These enums supply the byte values for the matching BlendFunction fields.
    /// </summary>
    public enum BlendFlags : byte
    {
        Zero = 0x0
    }


    public enum BlendOperation : byte
    {
        AC_SRC_OVER = 0x00
    }

    public enum AlphaFormat : byte
    {
        AC_SRC_ALPHA = 0x01
    }

    public enum SourceConstantAlpha : byte
    {
        Transparent = 0x00,
        Opaque = 0xFF
    }


    public struct DatatableDisplay
    {
        public String DBname;
        public GISRecorder2.gistype DBtype;
        public System.Drawing.Color col;
        public int Trans;
        public System.Drawing.Color Fcol;
        public String Iconname;
    }

    public enum oursounds : int
    {
        /// <summary>
        /// No explicit values: beep is 0 and zip is 6, so reordering changes each sound's number.
        /// </summary>
        beep, chink, whoosh, whip, click, plop, zip,
    }
}
