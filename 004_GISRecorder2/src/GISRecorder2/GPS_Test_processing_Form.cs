/*
 * Collects running statistics over doubles and offers list types that can return their values
 * sorted. stats keeps a count, a sum, a sum of squares and a copy of every value, so the mean and
 * standard deviation come from the sums while the median and MAD sort a fresh list. All sorting
 * goes through DistanceClass or IndexClass wrappers in an ArrayList, ordered by
 * IncreasingDistanceClass or IncreasingIndexClass, which compare the wrapped number.
 * NewGPSpostprocerrorArgs carries one double. GPS_Test_Proc asks the user for a .txt base file and
 * keeps its lines.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Collections;


namespace GISRecorder2
{
/// <summary>
/// Each add updates count, sum, mean and sum of squares together, so Mean is always current and SD
/// needs no extra pass.
/// </summary>
public class stats
{
    private double mean = 0;
    private double sd = 0;
    private double sumsq = 0;
    private double sum = 0;
    private List<double> values = new List<double>();
    private int count = 0;

    public stats()
    {

    }

    public void add(double value)
    {
        count++;
        sum += value;
        mean = sum / count;
        sumsq += value * value;
        values.Add(value);
    }

    public double Median
    {
        get
        {
            // An empty set gives -1 instead of throwing.
            if (values.Count == 0) return -1;

            //sort the list into ascending order
            ArrayList list = new ArrayList();
            foreach (double x in values)
            {
                DistanceClass d = new DistanceClass(x);
                list.Add(d);
            }

            IComparer c = new IncreasingDistanceClass();
            list.Sort(c);
            // There is no averaging of the two middle values; an even count takes the upper one.
            // For {4,1,3,2}, sorted 1,2,3,4, mid is 2 and the median is 3. For {5,1,3}, mid is 1
            // and the median is 3.
            int mid = list.Count/2;
            double med = ((DistanceClass)list[mid]).dist;
            return med;
            
        }
    }

    public double MAD
    {
        get
        {
            if (values.Count == 0) return -1;

            // MAD is the median of |x - median| and uses the same upper-middle rule. For {1,2,3,4}
            // the median is 3, the deviations sort to 0,1,1,2, mid is 2, and MAD is 1.
            double med = Median;

            //sort the list into ascending order
            ArrayList list = new ArrayList();
            foreach (double x in values)
            {
                
                double diff = Math.Abs(x - med);
                DistanceClass d = new DistanceClass(diff);
                list.Add(d);
            }
            IComparer c = new IncreasingDistanceClass();
            list.Sort(c);
            int mid = list.Count / 2;
            double mad = ((DistanceClass)list[mid]).dist;
            return mad;

        }
    }


    public double Mean { get { return mean; } }
    public double SD
    {
        get
        {
            // Population variance as E[x²] - mean². For values 2 and 4, 20/2 - 3² = 1, so SD is 1.
            // Rounding can make this slightly negative, so it is clamped to 0. With no values, 0/0
            // gives NaN, which fails the > 0 test, so the result is 0.
            sd = sumsq / count - mean * mean;
            sd = sd > 0 ? Math.Sqrt(sd) : 0;
            return sd;
        }
    }
    public int Count { get { return count; } }

}




    /// <summary>
    /// Add hides List&lt;int&gt;.Add rather than overriding it. Only calls made through a
    /// SortedIntList reference also fill orderedlist. Calls through a List&lt;int&gt; reference
    /// reach the base list alone.
    /// </summary>
    public class SortedIntList : List<int> 
    {
        
        ArrayList orderedlist = new ArrayList();
        // returns an index array

        public void Add(int x)
        {
            IndexClass d = new IndexClass(x);
            orderedlist.Add(d);
            base.Add(x);
        }
        public List<int> sortincreasing
        {
            get
            {
                IComparer c = new IncreasingIndexClass();
                // The sort runs in place on orderedlist at every get. The base list keeps
                // insertion order.
                orderedlist.Sort(c);
                List<int> results = new List<int>();
                foreach (IndexClass y in orderedlist)
                {
                    results.Add(y.index);
                }
                return results;
            }
        }
        public string sortincreasingCSV
        {

            get
            {
                List<int> results = sortincreasing;
                string s = "";
                for (int i = 0; i < results.Count; i++)
                {
                    s += results[i].ToString();
                    // Commas go only between items, so an empty list gives "".
                    if (results.Count - 1 != i) s += ",";
                }
                return s;
            }
        }

    }


    public class SortedDoubleList : List<double> 
    {
        
        ArrayList orderedlist = new ArrayList();
        // returns an index array

        public void Add(double x)
        {
            DistanceClass d = new DistanceClass(x);
            orderedlist.Add(d);
            base.Add(x);
        }
        public List<double> sortincreasing
        {
            get
            {
                IComparer c = new IncreasingDistanceClass();
                orderedlist.Sort(c);
                List<double> results = new List<double>();
                foreach (DistanceClass y in orderedlist)
                {
                    results.Add(y.dist);
                }
                return results;
            }
        }
        public string sortincreasingCSV
        {

            get
            {
                List<double> results = sortincreasing;
                string s = "";
                for (int i = 0; i < results.Count; i++)
                {
                    // Each value is written with four decimals in the current culture, so 1.5
                    // becomes "1.5000".
                    s += results[i].ToString("F4");
                    if (results.Count - 1 != i) s += ",";
                }
                return s;
            }
        }

    }



    public class DistanceClass
    {
        public double dist = -1;
        public DistanceClass(double d) { dist = d; }
    }

    public class IndexClass
    {
        public int index = -1;
        public IndexClass(int index)
        {
            this.index = index;
        }
    }

    public class IncreasingIndexClass : System.Collections.IComparer
    {
        int System.Collections.IComparer.Compare(Object x, Object y)
        {
            IndexClass px = null;
            IndexClass py = null;
            try
            {
                // If either argument is not an IndexClass, the cast throws and the comparer
                // reports -1.
                px = (IndexClass)x;
                py = (IndexClass)y;
            }
            catch (Exception)
            {
                return -1;
            }

            int result = 0;

            if (px.index > py.index) result = 1;
            else if (px.index < py.index) result = -1;

            return result;
        }

    }


    public class IncreasingDistanceClass : System.Collections.IComparer
    {
        int System.Collections.IComparer.Compare(Object x, Object y)
        {
            DistanceClass px = null;
            DistanceClass py = null;
            try
            {
                px = (DistanceClass)x;
                py = (DistanceClass)y;
            }
            catch (Exception)
            {
                return -1;
            }

            int result = 0;

            // Equal values return 0, so ties keep no defined order under ArrayList.Sort.
            if (px.dist > py.dist) result = 1;
            else if (px.dist < py.dist) result = -1;

            return result;
        }
    }








public class NewGPSpostprocerrorArgs : EventArgs
{
    public NewGPSpostprocerrorArgs(double distxy)
    { this.distxy = distxy; }
    public double distxy = 0;
}








public class GPS_Test_Proc
{
    /// <summary>
    /// Holds the lines read from the base file; it is replaced on each successful read.
    /// </summary>
    List<string> script = new List<string>();
    string filename = "";

    public GPS_Test_Proc()
    {

    }

    private string LoadBase()
   {
       // filename is reset first. It stays "" if the dialog is cancelled, the extension is not
       // .txt or the file has no lines, so an empty return means nothing was loaded.
       filename = "";

       OpenFileDialog dlg = new OpenFileDialog();
       dlg.Filter = "Base Station Data|*.txt";
       dlg.FilterIndex = 0;
       if (dlg.ShowDialog() == DialogResult.OK)
       {
           String extension = Path.GetExtension(dlg.FileName);
           // The extension is compared case-insensitively, so "DATA.TXT" is accepted.
           if (extension.ToLower() == ".txt")
           {
               script = global.ReadTextListFromFile(dlg.FileName);
               if (script.Count > 0) filename = Path.GetFileName(dlg.FileName);

           }

       }
       return filename;

   }

   private void calculate()
   {
   }


   private void but_load_base_file_Click(object sender, EventArgs e)
   {
       LoadBase();
   }

   private void but_calc_standalone_Click(object sender, EventArgs e)
   {
       calculate();
   }










}
}
