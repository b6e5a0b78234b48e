/*
 * Checks a section's product list screen through the same command-driven device as the other app
 * tests. It covers the row order, the map tab's markers and zoom, and the filter dialogs that
 * requery both the list and the map. Gallery items choose the section and tab 1 opens the map.
 * Tests that need particular data change the database with Device.Sql before Start.
 */
using Xunit;

namespace BelleRio.Mobile.Android.Tests
{
    /// <summary>A section's product list, its map and its filters.</summary>
    public class ProductListTests : AppTest
    {
        public ProductListTests(AppFixture device) : base(device) { }

        [Fact]
        public void The_list_shows_the_sections_products_in_order_and_a_row_opens_the_detail()
        {
            Start();
            Do("item customgallery 0");
            // The section has four rows, and the pattern needs them in this order; the first row
            // carries its category and area line.
            Assert.Contains("ListView #ProductList (4 rows)", Screen);
            Assert.Matches("(?s)\"The Quayside Hotel\".*\"Hotel, Riverside\".*\"Harbour View Apartments\".*\"Hillcrest Lodge\".*\"Old Town Guest House\"", Screen);
            Assert.Contains("#productDetailName \"Harbour View Apartments\"", Do("item ProductList 1"));
        }

        [Fact]
        public void The_map_marks_products_the_itinerary_and_the_user_and_a_marker_opens_its_info_window()
        {
            // Product 24181 is put in the itinerary before Start, so Old Town Guest House gets the
            // blue pin and the other products stay red.
            Device.Sql("INSERT INTO useritineraries (product_fkey) VALUES (24181)");
            Start();
            // The fix given first becomes the You are here marker, numbered after the product
            // markers.
            Do("location 54.97 -1.61", "item customgallery 0", "tab 1");
            Assert.Contains("marker 1: \"The Quayside Hotel\" at 54.968,-1.604 @drawable/pin_map_location_red", Screen);
            Assert.Contains("\"Old Town Guest House\" at 54.972,-1.615 @drawable/pin_map_location_blue", Screen);
            Assert.Contains("marker 5: \"You are here\" at 54.97,-1.61 @drawable/youarehere", Screen);

            // Opening a marker returns its info window as a button titled with the marker's name.
            Assert.Contains("Button \"You are here\"", Do("marker 5"));
            // Tapping the user's own window keeps the list tabs screen.
            Assert.Contains("== ProductListTabs ==", Tap("Button \"You are here\""));
            Assert.Contains("Button \"The Quayside Hotel\"", Do("marker 1"));
            // A product marker logs a MAPVIEW stat for its key, and no logged request carries
            // p=-1.
            Assert.True(Device.Logged("p=23821&pr=MAPVIEW&"));
            Assert.DoesNotContain("p=-1&", Device.Log.ToString());
            Assert.Contains("#productDetailName \"The Quayside Hotel\"", Tap("Button \"The Quayside Hotel\""));
        }

        [Fact]
        public void The_map_zooms_to_fit_the_markers_on_the_screen()
        {
            // Every product is moved to one point and product 23821 to a point 0.1 degrees north
            // and 0.05 degrees east, so the map has to fit these two positions.
            Device.Sql("UPDATE ZPRODUCT SET ZLATITUDE = 54.9, ZLONGITUDE = -1.6; UPDATE ZPRODUCT SET ZLATITUDE = 55.0, ZLONGITUDE = -1.55 WHERE ZKEY = 23821");
            // The expected centre is the midpoint: (54.9 + 55.0) / 2 = 54.95 and (-1.6 - 1.55) / 2
            // = -1.575.
            Start();
            // 0.1 degrees of latitude over the screen's 800 pixels: 2^13 tiles of 256 pixels
            Assert.Contains("centre 54.95,-1.575 zoom 13", Do("item customgallery 0", "tab 1"));
        }

        [Fact]
        public void Checked_filter_options_requery_the_list_and_the_map()
        {
            Start();
            Do("item customgallery 2");
            Tap("Button \"Refine\"");
            Assert.Contains("dialog: title \"Filter\"", Screen);
            // The Location and Category groups both start with every option unticked.
            Assert.Matches("(?s)TextView \"Location\".*CheckBox \"Harbour\" \\[ \\].*TextView \"Category\".*CheckBox \"Museums & Galleries\" \\[ \\]", Screen);

            // The tapped box's new state is read from the returned dump.
            Assert.Contains("CheckBox \"Harbour\" [x]", Tap("CheckBox \"Harbour\""));
            Do("dialog positive");
            // With Harbour ticked, only two products remain, in this order.
            Assert.Contains("ListView #ProductList (2 rows)", Screen);
            Assert.Matches("(?s)\"City Aquarium\".*\"Harbour Lighthouse\"", Screen);
            Do("tab 1");
            // The map shows the same requery: a marker 2 for Harbour Lighthouse and no marker 3.
            Assert.Contains("marker 2: \"Harbour Lighthouse\"", Screen);
            Assert.DoesNotContain("marker 3", Screen);
        }

        [Fact]
        public void Filters_that_match_nothing_show_the_empty_text_and_disable_the_map()
        {
            Start();
            Do("item customgallery 2");
            Tap("Button \"Refine\"");
            Tap("CheckBox \"Hillcrest\"");
            Tap("CheckBox \"Museums & Galleries\"");
            // An area and a category ticked together that match no product bring up the empty
            // text.
            Assert.Contains("TextView \"No attractions match the current filters.\"", Do("dialog positive"));
            // With nothing to plot, the map tab is disabled.
            Assert.Contains("nothing happens: the view is disabled", Do("tab 1"));
        }

        [Fact]
        public void A_day_replaces_all_upcoming_events()
        {
            Start();
            Do("item customgallery 3");
            Assert.Contains("\"Belle Rio Summer Festival\"", Screen);
            Tap("Button \"Filter\"");
            // All upcoming starts ticked; ticking a day unticks it. The label is matched by its
            // Today - prefix only.
            Assert.Contains("CheckBox \"All upcoming\" [x]", Screen);
            Assert.Contains("CheckBox \"All upcoming\" [ ]", Tap("CheckBox \"Today - "));
            // Under the day filter the festival is no longer listed.
            Assert.DoesNotContain("Belle Rio Summer Festival", Do("dialog positive"));
        }
    }
}
