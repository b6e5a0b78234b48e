/*
 * Holds a product key, name, category, latitude, longitude and an Initin flag; all but Initin are
 * set only through the constructor.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class MappingStub
    {
        public MappingStub(int productKey, string name, string category, double latitude, double longitude, bool initin)
        {
            // Only the name is validated; category may be null and the coordinates are not
            // range-checked.
            if (String.IsNullOrWhiteSpace(name))
                throw new ArgumentException("name must not be null, empty, or whitespace.");

            ProductKey = productKey;
            Name = name;
            Category = category;
            Latitude = latitude;
            Longitude = longitude;
            Initin = initin;
        }

        public int ProductKey { get; private set; }
        public string Name { get; private set; }
        public string Category { get; private set; }
        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        public bool Initin { get; set; }
    }
}
