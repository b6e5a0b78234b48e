/*
 * Full product details built on top of a stub's fields. It adds contact data, images, a
 * description, address lines, units and offers.
 */
using System;
using System.Linq;

namespace BelleRio.Mobile.Shared
{
    public class Product : Stub
    {
        public string Email       { get; set; }

        public string Website     { get; set; }

        public string[] Images    { get; set; }

        public string Description { get; set; }

        public string Address2 { get; set; }

        public string Address3 { get; set; }

        public string Address4 { get; set; }

        public string Address5 { get; set; }

        public string Postcode { get; set; }

        public string Phone     { get; set; }

        public ProductUnit[] Units { get; set; }

        public OfferProduct[] Offers { get; set; }

        public Product(Stub stub) : base(stub) 
        {}

        public string FullAddress
        {
            get
            {
                // Address1 comes from the stub. Null or empty parts are skipped so the separator
                // never doubles; with only Address1 and Postcode set, the result is those two
                // values joined by ", ".
                return string.Join(", ", new[] { Address1, Address2, Address3, Address4, Address5, Postcode }
                    .Where(part => !String.IsNullOrEmpty(part)));
            }
        }
    }
}
