using System;
using System.IO;
using System.Windows.Forms;
using GISRecorder2;

namespace CloudKeysExample
{
    /// <summary>
    /// Does the host's part for 009's cloud-key dialogs: sets up the button image store the dialogs
    /// draw with, opens the key selector (Add, Edit, Delete, OK makes the selected key current),
    /// then prints the current key and Reference\CloudKeys.txt beside the exe.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            STORES.BITMAP = new ButtonBitmapStore("buttons", true);
            using (Form_CloudKeySelect select = new Form_CloudKeySelect())
                Console.WriteLine("Selector: " + select.ShowDialog());
            Console.WriteLine("Current key: " + global.CloudKey.KeyName);
            string keyfile = global.RefDir() + "\\CloudKeys.txt";
            Console.WriteLine(keyfile + ":");
            if (File.Exists(keyfile))
                Console.Write(File.ReadAllText(keyfile));
        }
    }
}
