/*
 * Two plain data holders: datatable pairs a table name with a gistype, and gridpicker bundles a
 * label, type string, row index, rectangle, DataTable and owning control; neither does more than
 * store its constructor arguments.
 */
namespace GISRecorder2 {
    using System.Drawing;
    using System.Windows.Forms;
    using System.Resources;
    using System.Data;
    
    
    
    
    
    public class datatable {
        
        public string name = "";

        /// <summary>
        /// Starts as gistype.unknown, but the constructor always overwrites it with the passed
        /// value.
        /// </summary>
        public gistype gt = gistype.unknown;
        public datatable(string name, gistype gt) {
            this.name = name;
            this.gt = gt;
        }
    }
    
    public class gridpicker {

        public string label;
        public int row;
        public Rectangle rect;
        public string stype;   
        public DataTable dt = null;
        public Control mainform = null;
        public gridpicker(string label, string stype, int row, Rectangle rect, DataTable dt, Control mainform) {
                this.label = label;
                this.stype = stype;
                this.row = row;
                this.rect = rect;
                this.dt = dt;
                this.mainform = mainform;
        }
    }
}
