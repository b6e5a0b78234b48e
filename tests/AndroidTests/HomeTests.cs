/*
 * Checks the home screen through the AppTest base. Each test starts the app without an update, so
 * no OTA download runs. It then sends host commands and asserts on the printed screen text. The
 * first test also checks that a second start keeps an edited device database instead of copying
 * the bundled one again.
 */
using System.IO;
using Xunit;

namespace BelleRio.Mobile.Android.Tests
{
    /// <summary>Start, the sections carousel and search.</summary>
    public class HomeTests : AppTest
    {
        public HomeTests(AppFixture device) : base(device) { }

        [Fact]
        public void Start_copies_the_database_once_and_shows_the_configured_sections()
        {
            // Reset has deleted the device database, so this first start has to install it from
            // the bundled copy; the file check below depends on that.
            Start();
            Assert.Contains("== Home ==", Screen);
            Assert.Contains("#appTitle \"Belle Rio\"", Screen);
            Assert.Contains("Gallery #customgallery (item 0 of 6)", Screen);
            Assert.Contains("#guideCarouselImage image @drawable/sleeppicture 480x360", Screen);
            Assert.DoesNotContain("(recycled)", Screen);
            Assert.Contains("#sectionTagline \"Hotels, guest houses and self catering\"", Screen);
            Assert.True(File.Exists(Device.Database));

            // A later start keeps the device's own database.
            Device.Sql("UPDATE ZPRODUCT SET ZPRODUCTNAME = 'Quayside Towers' WHERE ZKEY = 23821");
            // The database now exists with the renamed product. The next step shows that name only
            // if this start left the file alone.
            Start();
            Assert.Contains("#textTop \"Quayside Towers\"", Do("item customgallery 0"));
        }

        [Fact]
        public void The_carousel_moves_between_sections_and_a_tap_opens_the_section_list()
        {
            Start();
            // Previous from the first section still shows Places to Stay. Next then lands on Eat &
            // Drink, which is section index 1, the same one opened below.
            Assert.Contains("#sectionTitle \"Places to Stay\"", Do("tap carouselPrevious"));
            Assert.Contains("#sectionTitle \"Eat & Drink\"", Do("tap carouselNext"));
            Assert.Contains("#sectionTagline \"Restaurants, cafes and pubs\"", Screen);

            Do("item customgallery 1");
            Assert.Contains("== ProductListTabs ==", Screen);
            Assert.Contains("#txtTitle \"Eat & Drink\"", Screen);
            Assert.Contains("#textTop \"The Ferry Inn\"", Screen);
            // The Eat & Drink list holds only that section's products, so a hotel from the first
            // section must be absent.
            Assert.DoesNotContain("The Quayside Hotel", Screen);
        }

        [Fact]
        public void Search_lists_the_matching_products_and_a_tap_opens_the_detail()
        {
            Start();
            // Tap looks up the screen line that shows the search image and starts with a bracketed
            // index, then taps that index.
            Assert.Contains("search box: open", Tap("image @drawable/search"));

            Do("search museum");
            Assert.Contains("== ProductSearch ==", Screen);
            Assert.Contains("#Item2 \"Castle Keep Museum\"", Screen);
            Assert.Contains("#Item2 \"Toy Museum\"", Screen);
            Assert.DoesNotContain("Riverside Park", Screen);
            // Row 1 is the second match, which shows that results keep this order: Castle Keep
            // Museum, then Toy Museum.
            Assert.Contains("#productDetailName \"Toy Museum\"", Do("item productListView 1"));
        }

        [Fact]
        public void A_search_without_matches_says_so()
        {
            Start();
            Assert.Contains("TextView \"No results matched your search.\"", Do("search zzz"));
        }
    }
}
