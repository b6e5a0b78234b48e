/*
 * Stub is a product summary row. Most of its values are fixed at construction, but Openings and
 * Initin can be changed afterwards. The public constructor checks only the name. The protected
 * constructor lets derived types start from an existing stub by copying every value.
 */
using System;
using System.Collections.Generic;

namespace BelleRio.Mobile.Shared
{
    public class Stub
    {
        public int LocalProductKey { get; private set; }
        public int DMSProductKey { get; private set; }
        public int ProductType { get; private set; }
        public string Name { get; private set; }
        public string Address1 { get; private set; }
        public string PlaceName { get; private set; }
        public string Category { get; private set; }
        public string SecondaryCategories { get; private set; }
        public int StarRating { get; private set; }
        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        /// <summary>
        /// These two properties have public setters, so they can be updated after construction,
        /// unlike the other members.
        /// </summary>
        public List<ProductOpening> Openings { get; set; }
        public bool Initin {get; set; }
        public int ListingLevel { get; private set; }

        /// <summary>
        /// This constructor copies every value without checking. The Openings list is copied by
        /// reference, so the new object and its source share one list, and a change made through
        /// either is seen by both.
        /// </summary>
        protected Stub(Stub stub)
        {
            LocalProductKey = stub.LocalProductKey;
            DMSProductKey = stub.DMSProductKey;
            ProductType = stub.ProductType;
            Name = stub.Name;
            Address1 = stub.Address1;
            PlaceName = stub.PlaceName;
            Category = stub.Category;
            SecondaryCategories = stub.SecondaryCategories;
            StarRating = stub.StarRating;
            Latitude = stub.Latitude;
            Longitude = stub.Longitude;
            Openings = stub.Openings;
            Initin = stub.Initin;
            ListingLevel = stub.ListingLevel;

        }
        /// <summary>
        /// Only the name is checked. Keys, coordinates and rating are stored as given, and openings
        /// may be null.
        /// </summary>
        public Stub(int localkey, int dmsProductkey, int type, string name, string address1, string placeName, string category, string secondarycategories, int starrating, double latitude, double longitude, List<ProductOpening> openings, bool initin, int listingLevel)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("blank or null product name specified");
            }
            LocalProductKey = localkey;
            DMSProductKey = dmsProductkey;
            ProductType = type;
            Name = name;
            Address1 = address1;
            PlaceName = placeName;
            Category = category;
            SecondaryCategories = secondarycategories;
            StarRating = starrating;
            Latitude = latitude;
            Longitude = longitude;
            Openings = openings;
            Initin = initin;
            ListingLevel = listingLevel;
        }
    }
}
