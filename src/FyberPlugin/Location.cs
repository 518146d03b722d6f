namespace FyberPlugin
{
    /// <summary>
    /// Represents the device location
    /// </summary>
    public class Location
    {
        /// <summary>
        /// The longitude of the device location.
        /// </summary>
        public double Long
        {
            // Both coordinates default to 0 until assigned, so an unset location reads as 0,0.
            get;
            set;
        }

        /// <summary>
        /// The latitude of the device location.
        /// </summary>
        public double Lat
        {
            get;
            set;
        }
    }
}
