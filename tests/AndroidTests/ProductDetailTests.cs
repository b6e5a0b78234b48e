/*
 * Drives the app on a device fixture through text commands and checks the product detail screen's
 * text dump. It covers the fields shown, the intents the contact buttons start, the stats lines
 * the server logs, the itinerary box and the images fetched through the resizer. Each test calls
 * Start and then issues commands with Do or Tap; their returned text and Screen are matched as
 * substrings or regular expressions. Some tests first change the app's data with Device.Sql, or by
 * placing files in Device.Images, before Start.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace BelleRio.Mobile.Android.Tests
{
    /// <summary>The product detail, and remote images through the image resizer.</summary>
    public class ProductDetailTests : AppTest
    {
        public ProductDetailTests(AppFixture device) : base(device) { }

        [Fact]
        public void The_detail_shows_the_product_and_its_actions_open_other_apps_and_record_stats()
        {
            Start();
            // The location command gives the device a fix, which later becomes the start point of
            // the directions link; search and item then open the first result's detail.
            Do("location 54.97 -1.61", "search Quayside", "item productListView 0");
            Assert.Contains("#productDetailName \"The Quayside Hotel\"", Screen);
            Assert.Contains("#productDetailCategory \"Hotel\"", Screen);
            // Four star drawables stand for the grading; the count covers every match on the whole
            // screen, so any other yellow star image would also count.
            Assert.Equal(4, Regex.Matches(Screen, "image @drawable/starYellow").Count);
            // In the C# string, \\n is a backslash and n, so the dump shows the newlines as
            // escapes: two paragraphs separated by a blank line.
            Assert.Contains("#productDetailDescription \"The Quayside Hotel is in Riverside.\\n\\nA placeholder description of this hotel.\"", Screen);
            // (?s) lets .* run across lines, so the heading, the unit and its price only have to
            // appear in that order; \[\d+\] skips the view's index.
            Assert.Matches("(?s)\"GUIDE PRICES\".*\"Single room per night\"\\s+\\[\\d+\\] TextView \"£85.00\"", Screen);
            Assert.Contains("#productDetailAddressLabel \"1 Quayside, Belle Rio, BR1 1QA\"", Screen);

            // Each tap returns the text of what the app did, here the intent it handed to another
            // app.
            Assert.Contains("opened in another app: android.intent.action.DIAL tel:01234-500001", Do("tap productDetailPhone"));
            Assert.Contains("android.intent.action.SEND type plain/text android.intent.extra.EMAIL=[stay@quayside.example]", Do("tap productDetailEmail"));
            Assert.Contains("opened in another app: android.intent.action.VIEW http://quayside.example/", Do("tap productDetailWebsite"));
            // saddr is the fix set by the location command and daddr is the product's position.
            Assert.Contains("saddr=54.97,-1.61&daddr=54.968,-1.604", Do("tap productDetailNavigate"));
            // Every action above must have sent its stat for product 23821; the trailing & stops a
            // match on a longer key or stat name, and the stat is the assertion message, so a
            // failure names the missing one.
            foreach (var stat in new[] { "VIEWED", "TEL_CALLED", "EMAIL", "WEBVIEW", "DIRECTIONS" })
                Assert.True(Device.Logged("p=23821&pr=" + stat + "&"), stat);
        }

        [Fact]
        public void Directions_in_any_device_language_and_a_website_without_a_scheme_open_their_apps()
        {
            Device.Sql("UPDATE ZPRODUCT SET ZWEBSITE = 'quayside.example' WHERE ZKEY = 23821");
            // The default thread culture is saved and then set to German, whose decimal separator
            // is a comma, to show that the link's coordinates still use points.
            var culture = CultureInfo.DefaultThreadCurrentCulture;
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                Start();
                Do("location 54.97 -1.61", "search Quayside", "item productListView 0");
                Assert.Contains("saddr=54.97,-1.61&daddr=54.968,-1.604", Do("tap productDetailNavigate"));
            }
            finally
            {
                // The culture is restored in finally so that a failed assertion doesn't leave
                // German formatting behind for later tests.
                CultureInfo.DefaultThreadCurrentCulture = culture;
            }
            Assert.Contains("opened in another app: android.intent.action.VIEW http://quayside.example", Do("tap productDetailWebsite"));
        }

        [Fact]
        public void Openings_free_units_and_offers_show_and_absent_contacts_are_hidden()
        {
            Start();
            Do("search Castle", "item productListView 0");
            // The Child unit shows the word Free instead of an amount, and the pattern needs it
            // before the Adult price.
            Assert.Matches("(?s)\"Child\"\\s+\\[\\d+\\] TextView \"Free\".*\"Adult\"\\s+\\[\\d+\\] TextView \"£8.50\"", Screen);
            // The date range comes first, then each weekday with its hours or CLOSED, in this
            // order.
            Assert.Matches("(?s)\"OPENING DATES AND TIMES\".*\"1 Jan 2024 - 31 Dec 2030\".*\"Sunday\"\\s+\\[\\d+\\] TextView \"CLOSED\".*\"Monday\"\\s+\\[\\d+\\] TextView \"10:00 - 17:00\"", Screen);
            Assert.Contains("#productDetailOfferTitle \"Family Days Out\"", Screen);
            // Tapping the offer title returns the offer screen with its description.
            Assert.Contains("#productOfferDescription \"Free guide book with every family ticket.\"", Tap("#productDetailOfferTitle"));

            // Events: units of no price and openings are left out; no email, no row.
            Do("back", "back", "back", "search Summer", "item productListView 0");
            // Only the priced unit is listed for the event.
            Assert.Contains("\"Day ticket\"", Screen);
            Assert.DoesNotContain("Under 5s", Screen);
            Assert.DoesNotContain("OPENING DATES", Screen);
            Assert.DoesNotContain("productDetailEmail", Screen);
            Assert.DoesNotContain("productDetailOffer", Screen);

            // Directions without a location fix.
            Assert.Contains("toast: Your location is currently unavailable", Do("tap productDetailNavigate"));
        }

        [Fact]
        public void The_itinerary_box_adds_the_product_to_my_itinerary_and_removes_it()
        {
            Start();
            Do("search Quayside", "item productListView 0");
            // Tapping the white box returns a dump with the green box instead, and an ADDITIN stat
            // is logged for the product.
            Assert.Contains("image @drawable/greenBox", Tap("image @drawable/whiteBox"));
            Assert.True(Device.Logged("p=23821&pr=ADDITIN&"));

            // Back twice, then gallery item 4 and its first list entry lead to the itinerary list,
            // whose first row is the product just added.
            Do("back", "back", "item customgallery 4", "item productListCustomDetail 0", "item ProductList 0");
            Assert.Contains("#productDetailName \"The Quayside Hotel\"", Screen);
            Assert.Contains("image @drawable/whiteBox", Tap("image @drawable/greenBox"));
            // After unticking, going back shows the itinerary's empty text, so the removal reaches
            // the list the user came from.
            Assert.Contains("\"Your itinerary is empty. Add places from their detail pages.\"", Do("back"));
        }

        [Fact]
        public void Remote_images_come_through_the_resizer_and_a_placeholder_stands_in_for_missing_ones()
        {
            // The app's icon PNG is copied under the names of the product's two images.
            var png = Path.Combine(AppFixture.AppFolder, "Resources", "drawable", "icon.png");
            foreach (var image in new[] { "p23821_1.jpg", "p23821_2.jpg" })
                File.Copy(png, Path.Combine(Device.Images, image));
            // the offer list's image is 80 dip, 120 pixels: a header of a 120 x 120 PNG
            File.WriteAllBytes(Path.Combine(Device.Images, "offer_dinner.jpg"), File.ReadAllBytes(png).Take(16)
                .Concat(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(120))).Concat(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(120))).ToArray());
            // The offer image written above is only the PNG's first 16 bytes (signature, IHDR
            // length and type) followed by 120 and 120 as big-endian 32-bit width and height, so a
            // header read gives 120 x 120.
            Start();
            Do("search Quayside", "item productListView 0");
            // (item 0 of 2) shows that the gallery found both copied images.
            Assert.Contains("(item 0 of 2)", Screen);
            // \d+x\d+ accepts any size, since the row's scaled size isn't fixed here.
            Assert.Matches("row 0: ImageView image \\(from a stream\\) \\d+x\\d+", Screen);
            // The image path is sent URL-encoded (%2f for /) to the resize handler, together with
            // action=Android.
            Assert.True(Device.Logged("GET http://images.bellerio.example/resize.ashx?action=Android&image=%2fproductimages%2fp23821_1.jpg"));

            // A third image after those two still arrives; a missing one shows the placeholder.
            Do("back", "back", "item customgallery 5");
            // The offer image is reported at 120x120, the size written in its header.
            Assert.Matches("#offerslistimage image \\(from a stream\\) 120x120\\s+.*\"Two for One Dinners\"", Screen);
            // Family Days Out has no file in Device.Images, so its row shows the list placeholder
            // drawable.
            Assert.Matches("#offerslistimage image @drawable/no_image_list.*\\s+.*\"Family Days Out\"", Screen);

            Do("back", "search Old Town Guest", "item productListView 0");
            // A product with no images shows the noimage drawable in its gallery row.
            Assert.Contains("row 0: ImageView image @drawable/noimage", Screen);
        }
    }
}
