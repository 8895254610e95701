/*
 * Builds the image directory as Images inside the parent of the running assembly's folder, so an
 * assembly in C:\App\bin gives C:\App\Images. A folder path with no backslash past its first
 * character falls back to a fixed default path.
 */
using System;
using System.IO;

namespace PC_calvetraPLOTSTreeIndex
{
    internal static class globalls
    {
        public static string ImageDir()
        {
            string CurrentDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            string defaultname = "\\Program Files (x86)\\GIS360";
            int i = CurrentDir.LastIndexOf("\\");
            if (i > 0)
                defaultname = CurrentDir.Substring(0, i);
            return (defaultname+"\\Images");
        }
    }
}
