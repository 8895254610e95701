/*
 * Classifies geometry as point, line or area, with unknown as zero.
 */
namespace AmazonSimpleDBExample
{
    public enum gistype
    { 
        unknown=0,
        point=1,
        linear=2,
        area=3
    }
}
