/*
 * Holds a longitude and latitude pair as two settable doubles.
 */
namespace FyberPlugin
{
    public class Location
    {
        public Location()
        {
        }

        public double Long { get; set; }
        public double Lat { get; set; }
    }
}
