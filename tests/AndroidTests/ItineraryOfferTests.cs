using Xunit;

namespace BelleRio.Mobile.Android.Tests
{
    /// <summary>Itineraries and offers: the sections that open through their screen loaders.</summary>
    public class ItineraryOfferTests : AppTest
    {
        public ItineraryOfferTests(AppFixture device) : base(device) { }

        [Fact]
        public void Itineraries_list_mine_and_the_suggested_ones_and_a_tap_applies_one()
        {
            // Puts one product into the user's itinerary, so row 0 of the list, My Itinerary, has
            // exactly one entry to show later.
            Device.Sql("INSERT INTO useritineraries (product_fkey) VALUES (24181)");
            Start();
            Do("item customgallery 4");
            Assert.Contains("== ItineraryList ==", Screen);
            Assert.Matches("(?s)#title_text \"View My Itinerary\".*\"24 hours in NewcastleGateshead\".*\"Family Fun in NewcastleGateshead\".*\"Shopping In NewcastleGateshead\"", Screen);

            // Row 0 is My Itinerary, so row 2 is the second suggested one, Family Fun in
            // NewcastleGateshead, the one the filter dialog shows as checked.
            Do("item productListCustomDetail 2");
            Assert.Contains("#txtTitle \"Itineraries\"", Screen);
            Assert.Contains("ListView #ProductList (9 rows)", Screen);
            Assert.Matches("(?s)row 0: .*\"Riverside Kitchen\".*row 1: .*\"The Lantern Cafe\".*row 8: .*\"Toy Museum\"", Screen);
            // This is the product added to My Itinerary; it is not in the Family Fun list.
            Assert.DoesNotContain("Old Town Guest House", Screen);

            // The filter dialog offers the itineraries as one group: another one replaces it.
            Tap("Button \"Filter\"");
            Assert.Matches("(?s)TextView \"Itinerary\".*CheckBox \"My Itinerary\" \\[ \\].*CheckBox \"Family Fun in NewcastleGateshead\" \\[x\\]", Screen);
            // The itineraries form one group in the dialog, so checking Shopping is expected to
            // replace Family Fun. The shorter list after confirming shows that.
            Tap("CheckBox \"Shopping In NewcastleGateshead\"");
            Do("dialog positive");
            Assert.Contains("ListView #ProductList (6 rows)", Screen);
            Assert.Matches("(?s)row 0: .*\"Market Street Deli\".*row 5: .*\"Harbour Craft Studios\"", Screen);

            // Back returns to the itinerary list. Row 0 then opens My Itinerary, which lists only
            // the one inserted product.
            Do("back", "item productListCustomDetail 0");
            Assert.Contains("ListView #ProductList (1 rows)", Screen);
            Assert.Contains("\"Old Town Guest House\"", Screen);
        }

        [Fact]
        public void Offers_list_each_offer_and_its_detail_shows_terms_and_products()
        {
            Start();
            Do("item customgallery 5");
            Assert.Contains("== OfferList ==", Screen);
            Assert.Matches("(?s)#offerslistheading \"Two for One Dinners\".*#offerslistdescription \"Two main courses for the price of one, Monday to Thursday.\".*#offerslistheading \"Family Days Out\"", Screen);

            Do("item offerlistview 0");
            Assert.Contains("== OfferDetail ==", Screen);
            Assert.Contains("#txtTitle \"Two for One Dinners\"", Screen);
            Assert.Contains("row 1: TextView \"Two main courses for the price of one, Monday to Thursday.\"", Screen);
            Assert.Contains("#title_text \"Riverside Kitchen - Two mains for one from the evening menu.\"", Screen);
            Assert.Contains("#title_text \"The Ferry Inn\"", Screen);
            Tap("Button \"Terms and Conditions\"");
            Assert.Contains("dialog: title \"Terms & Conditions\" icon @android:drawable/ic_dialog_info message \"One offer per table. Not valid on bank holidays.\"", Screen);

            // After the terms dialog closes, row 4 of the detail list is The Ferry Inn's entry,
            // which opens its product offer screen.
            Do("dialog positive", "item ProductList 4");
            Assert.Contains("== ProductOfferDetail ==", Screen);
            Assert.Contains("#productOfferDetailName \"The Ferry Inn\"", Screen);
            Assert.Contains("#productOfferDetailOfferName \"Two for One Dinners\"", Screen);
            Assert.True(Device.Logged("p=548671&pr=OFFER_VIEWED&"));
        }

        [Fact]
        public void An_offer_without_current_products_says_so_and_a_featured_product_without_images_shows_the_placeholder()
        {
            // Points offer 2's products at another product key and empties one product's pictures.
            // The second offer then has nothing current, and that product's row needs the
            // placeholder image.
            Device.Sql("UPDATE OFFERPRODUCTS SET ProductKey = 70004 WHERE OfferKey = 2; UPDATE ZPRODUCT SET ZPICTURES = '' WHERE ZKEY = 26611");
            Start();
            Do("item customgallery 5", "item offerlistview 1");
            Assert.Contains("== OfferDetail ==", Screen);
            Assert.Contains("\"This offer is not currently available\"", Screen);

            // Two backs return to Home. Itinerary row 3 is Shopping, whose first row is the
            // product whose pictures were emptied.
            Do("back", "back", "item customgallery 4", "item productListCustomDetail 3");
            Assert.Matches("(?s)row 0: .*image @drawable/noimage.*\"Market Street Deli\".*row 1: ", Screen);
        }

        [Fact]
        public void A_single_offer_opens_at_its_detail()
        {
            // Removes offer 1 and its products so that one offer is left. The offers section then
            // opens straight at its detail instead of the list.
            Device.Sql("DELETE FROM OFFERS WHERE OfferKey = 1; DELETE FROM OFFERPRODUCTS WHERE OfferKey = 1");
            Start();
            Do("item customgallery 5");
            Assert.Contains("== OfferDetail ==", Screen);
            Assert.Contains("#txtTitle \"Family Days Out\"", Screen);
            Assert.Contains("#title_text \"Science Discovery Centre - Ten percent off a family ticket.\"", Screen);
            Assert.DoesNotContain("Terms and Conditions", Screen);
        }
    }
}
