using System;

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
                return string.Format("{0}{1}{2}{3}{4}{5}",
                    Address1,
                    String.IsNullOrEmpty(this.Address1) ? Address2 : ", " + Address2,
                    String.IsNullOrEmpty(this.Address2) ? Address3 : ", " + Address3,
                    String.IsNullOrEmpty(this.Address3) ? Address4 : ", " + Address4,
                    String.IsNullOrEmpty(this.Address4) ? Address5 : ", " + Address5,
                    String.IsNullOrEmpty(this.Address5) ? Postcode : ", " + Postcode);
            }
        }
    }
}
