/*
 * Keeps per-table display settings for map layers in a static list and lets other code read or
 * change them by table name. PopulateColourList rebuilds the list from a DataSet, one entry per
 * table, decoding each table's "DisplayParam" extended property when it is present. The getters
 * and setters then scan that shared list by name, so they only see tables loaded by the latest
 * PopulateColourList call. Getters fall back to fixed defaults when no entry matches.
 */
using
System;
using
System.Collections.Generic;
using
System.Text;
using
System.Drawing;
using
System.Data;
using
System.Windows.Forms;
namespace
GISRecorder2
{
    class ColourClass
    {
        /// <summary>
        /// Shared by every method here; only PopulateColourList clears and refills it, in DataSet
        /// table order.
        /// </summary>
        public static List<ColourKMLObject> ColourList = new List<ColourKMLObject>();
        
        public static void
DecodeDisplayParam(string DispString, ref ColourKMLObject colourobj)
        {
            // Expects four comma-separated fields: an ARGB integer for the line colour, an ARGB
            // integer for the fill, a transparency integer and an icon name. Fields are assigned
            // in order, so a bad third field throws after both colours are already set. Fewer than
            // four fields throws IndexOutOfRangeException, and extra fields are ignored.
            string[] ss = DispString.Split(new
char[] { ',' });
            colourobj.CenterColor = Color.FromArgb(Convert.ToInt32(ss[0]));
            colourobj.ColorFill = Color.FromArgb(Convert.ToInt32(ss[1]));
            colourobj.Transparency = Convert.ToInt32(ss[2]);
            colourobj.IconName = ss[3];
        }
        /// <summary>
        /// Returns an empty string for a null table or when no key equals thiskey; the first match
        /// is cast straight to string.
        /// </summary>
        public static string FindProperty(DataTable dt, string thiskey)
        {
            if (dt == null) return "";
            PropertyCollection pc = dt.ExtendedProperties;
            string ret = "";
            if (pc != null)
            {
                foreach (string key in pc.Keys)
                {

                    if (key == thiskey)
                    {
                        ret = (string)pc[key];
                        break;
                    }
                }
            }
            return ret;
        }
        public static void PopulateColourList(DataSet ds)
        {
            // Cleared first so a reload never mixes in entries from an earlier DataSet; an empty
            // DataSet leaves the list empty.
            ColourList.Clear();
            if (ds.Tables.Count == 0)
                return;
            string displayparam;
            ColourKMLObject obj;
            foreach (DataTable dt in ds.Tables)
            {
                obj = new ColourKMLObject();
                obj.Name = dt.TableName;
                if (dt.ExtendedProperties.ContainsKey("DisplayParam"))
                {
                    // Any parse failure is swallowed and the entry is still added. It keeps the
                    // fields set before the exception, plus whatever a new ColourKMLObject holds.
                    try
                    {
                        displayparam = ColourClass.FindProperty(dt, "DisplayParam");
                        ColourClass.DecodeDisplayParam(displayparam, ref
obj);
                    }
                    catch
                    {
                    }
                }
                ColourList.Add(obj);
            }
        }
        public static
string GetIconName(string DBname)
        {
            string rett = "";
            // There is no break, so with duplicate names the last matching entry wins; with no
            // match an empty string is returned.
            foreach (ColourKMLObject obj in ColourList)
                if (obj.Name == DBname)
                    rett = obj.IconName;
            return
rett;
        }
        public static void SetIconName(string DBname, string
NewIname)
        {
            // Updates every entry with this name; an unknown name changes nothing and adds no
            // entry.
            foreach (ColourKMLObject obj in ColourList)
                if (obj.Name == DBname)
                    obj.IconName = NewIname;
        }
        public static
Color GetLineColor(string DBname)
        {
            // Red is returned when no table of this name was loaded.
            Color retc = Color.Red;
            foreach (ColourKMLObject obj in ColourList)
                if (obj.Name == DBname)
                    retc = obj.CenterColor;
            return
retc;
        }
        public static void SetLineColor(string DBname, Color
NewClr)
        {
            foreach (ColourKMLObject obj in ColourList)
                if (obj.Name == DBname)
                    obj.CenterColor = NewClr;
        }
        public static Color GetPolyFillColor(string
DBname)
        {
            // Gray is the fallback when no entry matches.
            Color retc = Color.Gray; ;
            foreach (ColourKMLObject obj in ColourList)
                if (obj.Name == DBname)
                    retc = obj.ColorFill;
            return retc;
        }
        public static void SetFillColor(string DBname, Color NewClr)
        {
            foreach (ColourKMLObject obj in ColourList)
                if (obj.Name == DBname)
                    obj.ColorFill = NewClr;
        }
        public static
int GetTransparency(string DBname)
        {
            // 50 is the fallback when no entry matches.
            int rettrans = 50;
            foreach (ColourKMLObject obj in ColourList)
                if (obj.Name == DBname)
                    rettrans = obj.Transparency;
            return
rettrans;
        }
        public static void SetTransparency(string DBname, int
NewTrans)
        {
            foreach (ColourKMLObject obj in ColourList)
                if (obj.Name == DBname)
                    obj.Transparency = NewTrans;
        }

    }
}
