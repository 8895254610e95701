// 012's copy of gridpicker, moved out of x_GIS.cs: GISRecorder2 builds its own identical copy
// (004 datatable.cs), so this one stays out of the build.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

namespace xmlDbEditor
{
    public class gridpicker
    {
        public string label = "";
        public int row;
        public System.Drawing.Rectangle rect;
        public string stype;
        public System.Data.DataTable dt;
        public Control mainform;

        public gridpicker(string label, string stype, int row, System.Drawing.Rectangle rect, System.Data.DataTable dt,
            Control mainform)
        {

            this.label = label;
            this.stype = stype;
            this.row = row;
            this.rect = rect;
            this.dt = dt;
            this.mainform = mainform;

        }
    }
}
