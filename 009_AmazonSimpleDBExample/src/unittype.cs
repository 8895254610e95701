/*
 * Length units a coordinate value can be expressed in.
 */
namespace AmazonSimpleDBExample
{
public enum unittype
{
   //http://download.autodesk.com/us/fdo/userguide/index.html

   us_feet=0, imperial_feet=1, metres=2, 

}
}
