/*
 * Integer screen bounding box grown point by point, with t the smallest and b the largest y,
 * tested for overlap against a System.Drawing.Rectangle.
 */
using System;
 

namespace GISRecorder2  
{  
   public class ibound  
    {
      private int l=0;
      private int r=0;
      private int t=0;
      private int b=0;
      public ibound()
      {
          l=int.MaxValue;
          r=int.MinValue;
          t= int.MaxValue;
          b = int.MinValue;
      }
      public void update(int x,int y)
      {
          if (x<l) l=x;
          if (x>r) r=x;
          if (y<t) t=y;
          if (y>b) b=y;
      }
      /// <summary>
      /// An empty box never overlaps. Rectangle.Contains excludes the right and bottom edges, so
      /// corners are checked both ways before IntersectsWith.
      /// </summary>
      public bool overlap_with_rectangle(System.Drawing.Rectangle rect)
      {
          if (l>r) return false;
          if (t>b) return false;
          if (rect.Contains(l,t))return true;
          if (rect.Contains(l,b))return true;
          if (rect.Contains(r,t)) return true;
          if (rect.Contains(r,b)) return true;
          System.Drawing.Rectangle rect2=new System.Drawing.Rectangle(l,t,r-l,b-t);
          if (rect2.Contains(rect.Left,rect.Top)) return true;
          if (rect2.Contains(rect.Left, rect.Bottom)) return true;
          if (rect2.Contains(rect.Right, rect.Top)) return true;
          if (rect2.Contains(rect.Right, rect.Bottom)) return true;
          if (rect2.IntersectsWith(rect)) return true;
          return false;
      }
    }
}
