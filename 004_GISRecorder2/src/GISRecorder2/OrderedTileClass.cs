/*
 * Sorts tile wrappers by tile type, then zoom, then x, then y, giving the sign of the first field
 * that differs and 0 when all four match. OrderedTileClass stores the tile returned by GetTile
 * together with an index, so that after sorting each entry still carries its position before the
 * sort. When either argument cannot be cast to OrderedTileClass, the comparer returns -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GISRecorder2
{
    public class IncreasingOrderTileClass : IComparer
    {
        int IComparer.Compare(Object x, Object y)
        {
            OrderedTileClass ot1 = null;
            OrderedTileClass ot2 = null;
            try
            {

                ot1 = (OrderedTileClass)x;
                ot2 = (OrderedTileClass)y;
            }
            catch (Exception e)
            {
                // A failed cast returns -1 no matter which argument failed, so such items are not
                // ordered consistently against each other.
                return -1;
            }
            int ret = 0;
            // Example: two tiles of equal type and zoom with x 3 and 5 give -1, and y is never
            // looked at.
            if (ot1.tile.tiletype > ot2.tile.tiletype)
                ret = 1;
            else if (ot1.tile.tiletype < ot2.tile.tiletype)
                ret = -1;
            else
            {
                if (ot1.tile.zoom > ot2.tile.zoom)
                    ret = 1;
                else if (ot1.tile.zoom < ot2.tile.zoom)
                    ret = -1;
                else
                {
                    if (ot1.tile.x > ot2.tile.x)
                        ret = 1;
                    else if (ot1.tile.x < ot2.tile.x)
                        ret = -1;
                    else
                    {
                        if (ot1.tile.y > ot2.tile.y)
                            ret = 1;
                        else if (ot1.tile.y < ot2.tile.y)
                            ret = -1;
                    }
                }
            }
            return ret;
        }
    }

    public class OrderedTileClass
    {
        public Tile tile = null;
        /// <summary>
        /// Stays -1 only when no constructor sets it; the constructor always overwrites it.
        /// </summary>
        public int index = -1;
        public OrderedTileClass(Tile t, int index)
        {
            tile = t.GetTile();
            this.index = index;
        }
    }
}
