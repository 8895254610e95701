/*
 * Carries a table element's kind, which starts as data.
 */
namespace KML
{
    public class Table_element
    {
        public KMLtableelementtype type = KMLtableelementtype.data;
    }
}
