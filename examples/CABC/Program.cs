using System;
using System.Runtime.InteropServices;
using System.Text;
using DirectShowNETCF.ABC;

namespace CABCExample
{
    /// <summary>
    /// Renders a word (the first argument, "GPS" when none) with CABC and prints the buffer, one
    /// line per pixel row: '#' where a byte is inked, '.' where it is 0.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string word = args.Length > 0 ? args[0] : "GPS";
            using (CABC caption = new CABC(word))
            {
                byte[] buffer = new byte[caption.Width * caption.Height];
                Marshal.Copy(caption.getText(), buffer, 0, buffer.Length);
                Console.WriteLine("\"" + caption.Text + "\": " + caption.Width + " x " + caption.Height + " bytes");
                for (int y = 0; y < caption.Height; y++)
                {
                    StringBuilder line = new StringBuilder();
                    for (int x = 0; x < caption.Width; x++)
                        line.Append(buffer[y * caption.Width + x] != 0 ? '#' : '.');
                    Console.WriteLine(line);
                }
            }
        }
    }
}
