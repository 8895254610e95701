/*
 * Holds a name and value pair; the constructor stores an empty value as a single space instead.
 */
namespace AmazonSimpleDBExample
{
    public class KMLdata
    {
        public string name = "";
        public string value = "";
        public KMLdata(string name, string value)
        {
            this.name = name;
            if (value.Length == 0)
            {
                value = " ";
            }
            this.value = value;
        }
    }
}
