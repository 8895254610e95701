/*
 * Holds a pair of unsigned latitude and longitude offsets. The two-argument constructor takes lat
 * first, while the fields list dlon first.
 */
namespace CartoTIFF
{
    public class offset_pair
    {
        public uint dlon = 0;
        public uint dlat = 0;
        public offset_pair(uint lat, uint lon)
        {
            dlon = lon;
            dlat = lat;
        }
        public offset_pair(){}
    }
}
