/*
 * Checks product list queries against the seeded test database: section paging, map stubs, each
 * sorter, each criterion type, fully loaded products, list row text under different settings, and
 * the formatting of openings and prices. Most tests pass criteria and sorter names to GetProducts
 * and compare the names as one comma-joined string. Expected orders follow from the TestData rows.
 * For example, star ratings are 4, 2 and 0 for Beach Cafe, Abbey Hotel and Concert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace BelleRio.Mobile.Shared.Tests
{
    public class ProductTests
    {
        readonly string _db = TestData.CreateDatabase();
        /// <summary>
        /// Builds a new retriever on every read.
        /// </summary>
        SQLiteProductRetriever Retriever => new SQLiteProductRetriever(_db);

        /// <summary>
        /// Joining the names lets one assertion check both which products came back and in what
        /// order.
        /// </summary>
        static string Names(IEnumerable<Stub> products) => string.Join(",", products.Select(p => p.Name));

        [Fact]
        public void SectionProductsPageAndMappingStubs()
        {
            var retriever = Retriever;
            // All three products have type 1 or 2, so a page of ten holds them all in alphabetical
            // order.
            Assert.Equal("Abbey Hotel,Beach Cafe,Concert", Names(retriever.GetProducts(new[] { 1, 2 }, null, 99, new[] { "ALPHAASC" }, null, false, 10, 0)));
            // With the last two arguments at 1, 1, only the second alphabetical product, Beach
            // Cafe, comes back.
            Assert.Equal("Beach Cafe", Names(retriever.GetProducts(new[] { 1, 2 }, null, 99, new[] { "ALPHAASC" }, null, false, 1, 1)));
            Assert.Equal("Abbey Hotel,Beach Cafe", Names(retriever.GetProducts(new ISQLCriterion[] { new ProductTypeCriterion(1) }, new[] { "ALPHAASC" }, null, false, 2)));

            new SQLiteHelper(_db).AddProductToItinerary(102);
            // Z_1PRODUCTS links group 7 to Z_PK 2, so only Abbey Hotel matches. Initin is true
            // because 102 was just added to the itinerary.
            var stubs = retriever.GetMappingStubs(new[] { 1 }, new[] { 7 }, 99).ToList();
            Assert.Single(stubs);
            Assert.Equal(new object[] { 102, "Abbey Hotel", "Hotel", 50.2, -5.2, true },
                new object[] { stubs[0].ProductKey, stubs[0].Name, stubs[0].Category, stubs[0].Latitude, stubs[0].Longitude, stubs[0].Initin });
        }

        /// <summary>
        /// Listing levels are 2 for Beach Cafe, 1 for Concert and 0 for Abbey Hotel, so
        /// LISTINGLEVELDESC alone fixes the order ahead of ALPHAASC.
        /// </summary>
        [Theory]
        [InlineData("ALPHAASC", "Abbey Hotel,Beach Cafe,Concert")]
        [InlineData("GRADINGDESC", "Beach Cafe,Abbey Hotel,Concert")]
        [InlineData("GRADINGASC", "Concert,Abbey Hotel,Beach Cafe")]
        [InlineData("LISTINGLEVELDESC,ALPHAASC", "Beach Cafe,Concert,Abbey Hotel")]
        [InlineData("OPENINGASC", "Abbey Hotel,Beach Cafe,Concert")]
        [InlineData("OPENINGDESC", "Concert,Beach Cafe,Abbey Hotel")]
        [InlineData("ITINERARY", "Concert,Beach Cafe,Abbey Hotel")]
        public void SortersOrderTheProducts(string sorters, string expected)
        {
            // Itinerary ids 103 then 101 feed ITINERARY, giving Concert, Beach Cafe, then the
            // product outside the itinerary. For OPENINGASC, Abbey Hotel has no opening and sorts
            // first. Beach Cafe's opening starts at 86400, and Concert's starts an hour before
            // TestData.Now.
            var products = Retriever.GetProducts(new ISQLCriterion[] { new ProductTypeCriterion(new[] { 1, 2 }) }, sorters.Split(','), new[] { 103, 101 }, false);
            Assert.Equal(expected, Names(products));
        }

        [Fact]
        public void UnknownSorterOrMissingProductTypesThrow()
        {
            // Assert.Throws matches the exact type, so an unknown sorter must raise a plain
            // Exception.
            Assert.Throws<Exception>(() => DataHelper.GetProductListQuery(new ISQLCriterion[0], new[] { "NEWEST" }, null, false));
            Assert.Throws<ArgumentNullException>(() => DataHelper.GetProductListQuery(null, null, 0, null, null, false));
            Assert.Throws<ArgumentNullException>(() => DataHelper.GetProductListMapQuery(null, null, 0));
        }

        /// <summary>
        /// Each pair gives a criterion and the names it should select, in alphabetical order.
        /// </summary>
        public static IEnumerable<object[]> Criteria()
        {
            yield return new object[] { new CategoryGroupCriterion(7), "Abbey Hotel" };
            // Z_4PRODUCTS links polygon 9 to Z_PK 1, and no row uses 'x'.
            yield return new object[] { new PolygonCriterion(new[] { "9", "x" }), "Beach Cafe" };
            // zProdFacility holds ZKEY values, and 102 with facility 5 is Abbey Hotel.
            yield return new object[] { new FacilityAnyOfCriterion(new[] { "5" }), "Abbey Hotel" };
            yield return new object[] { new GradingCriterion(new[] { "4", "5" }), "Beach Cafe" };
            yield return new object[] { new PlaceCriterion("Rio Village"), "Abbey Hotel" };
            // The name matches on a substring: 'cert' inside 'Concert'.
            yield return new object[] { new ProductNameCriterion("cert"), "Concert" };
            // This criterion takes the Z_PK, while ProductDMSKeyCriterion takes ZKEY values.
            yield return new object[] { new ProductKeyCriterion(3), "Concert" };
            yield return new object[] { new ProductDMSKeyCriterion(new[] { 101, 103 }), "Beach Cafe,Concert" };
            yield return new object[] { new OfferCriterion(2), "Abbey Hotel" };
            // Matches the itinerary entry for 103 that the test method adds first.
            yield return new object[] { new ItineraryCriterion(), "Concert" };
            // Abbey Hotel has no ZOPENING row, so it is left out.
            yield return new object[] { new OpeningsCriterion(new[] { new Option { ID = "ALLFUTURE" } }), "Beach Cafe,Concert" };
            // Nine days ahead, Concert's opening has ended (three days after Now) while Beach
            // Cafe's still runs.
            yield return new object[] { new OpeningsCriterion(new[] { new Option { ID = "day9", Value = (TestData.Now + 86400 * 9).ToString() } }), "Beach Cafe" };
        }

        [Theory]
        [MemberData(nameof(Criteria))]
        public void CriteriaSelectTheirProducts(ISQLCriterion criterion, string expected)
        {
            new SQLiteHelper(_db).AddProductToItinerary(103);
            Assert.Equal(expected, Names(Retriever.GetProducts(new[] { criterion }, new[] { "ALPHAASC" }, null, false)));
        }

        [Fact]
        public void FullProductHasOpeningTimesUnitsOffersAndAddress()
        {
            // The final true asks for the full product, with images, contact details, openings,
            // units and offers.
            var product = Retriever.GetProducts(new[] { new ProductDMSKeyCriterion(101) }, null, new int[0], true).Single();

            Assert.Equal(new[] { "a.jpg", "b.jpg" }, product.Images);
            Assert.Equal(new[] { "By the sea", "0123", "cafe@example.com", "http://cafe.example", "BR1 1AA" },
                new[] { product.Description, product.Phone, product.Email, product.Website, product.Postcode });
            // Empty address lines are skipped: '1 Sea Road', '', 'Harbour', 'Bellford', '' and the
            // postcode leave four parts.
            Assert.Equal("1 Sea Road, Harbour, Bellford, BR1 1AA", product.FullAddress);
            var opening = product.Openings.Single();
            Assert.Equal(new[] { 86400, 1500000000 }, new[] { opening.OpenFrom, opening.OpenTo });
            // The daily rows are seeded day 2 first, so this checks they come back ordered by day.
            Assert.Equal(new[] { 1, 2 }, opening.Times.Select(t => t.Day));
            Assert.Equal(new[] { 36000, 57600 }, new[] { opening.Times[0].FromTime, opening.Times[0].ToTime });
            // Lunch (12.5) is seeded before Snack (4), yet Snack comes first.
            Assert.Equal(new[] { "Snack", "Lunch" }, product.Units.Select(u => u.Name));
            Assert.Equal(12.5m, product.Units[1].Price);
            Assert.Equal(6, product.Offers.Single().OfferProductKey);
        }

        [Fact]
        public void ListRowsFollowTheSettings()
        {
            // Alphabetical order puts Abbey Hotel at 0, Beach Cafe at 1 and Concert at 2.
            var products = Retriever.GetProducts(new ISQLCriterion[] { new ProductTypeCriterion(new[] { 1, 2 }) }, new[] { "ALPHAASC" }, null, false).ToList();
            Product cafe = products[1], concert = products[2];
            // A hand-built product with an empty category and no openings, to check the fallbacks.
            var plain = new Product(new Stub(9, 109, 1, "Park", "", "Town", "", "Gardens", 0, 0, 0, new List<ProductOpening>(), false, 0));

            Assert.Equal("Cafe, Belle Town", new ProductListRowDisplay(cafe, new AppSettings()).Row2);
            var fullCafe = Retriever.GetProducts(new[] { new ProductKeyCriterion(1) }, null, null, true).Single();
            // TownAsLocation shows Bellford, the cafe's fourth address line, here read from the
            // fully loaded product.
            Assert.Equal("Cafe, Bellford", new ProductListRowDisplay(fullCafe, new AppSettings { TownAsLocation = true }).Row2);
            Assert.Equal("Cafe", new ProductListRowDisplay(cafe, new AppSettings { HideLocations = true }).Row2);
            // 'Hall' is the concert's first address line.
            Assert.Equal("Music, Hall", new ProductListRowDisplay(concert, new AppSettings { ShowAddressAsEventVenue = true }).Row2);
            // An empty category leaves only the location, with no leading comma.
            Assert.Equal("Town", new ProductListRowDisplay(plain, new AppSettings()).Row2);

            // Row3 shows a stars token for the rated cafe, the first opening's date for the
            // unrated concert, and the stub's 'Gardens' text when there is neither.
            Assert.Equal("{stars}", new ProductListRowDisplay(cafe, new AppSettings()).Row3);
            Assert.Equal("Gardens", new ProductListRowDisplay(plain, new AppSettings()).Row3);
            Assert.Equal(concert.Openings[0].FormattedDateString, new ProductListRowDisplay(concert, new AppSettings()).Row3);
        }

        [Fact]
        public void OpeningDatesAreIrishTimeAndTimesAndPricesAreFormatted()
        {
            // 30 Jun 2001 23:30 UTC is 1 Jul 00:30 in Dublin (summer time).
            Assert.Equal("1 Jan 2001 - 1 Jul 2001", new ProductOpening(true, 0, 15636600).FormattedDateString);
            // ToShortTimeString follows the current culture, so the expected text is built the
            // same way: 32400 s is 09:00 and 63000 s is 17:30.
            var nine = new DateTime(2001, 1, 1, 9, 0, 0).ToShortTimeString();
            var five = new DateTime(2001, 1, 1, 17, 30, 0).ToShortTimeString();
            Assert.Equal(nine + " - " + five, new DailyOpening(true, 1, 32400, 63000).FormattedTimeString);
            // 80.5 is shown with a pound sign and two decimals.
            Assert.Equal("£80.50", new ProductUnit("Double", 80.5m).FormattedPriceString());
            Assert.Throws<ArgumentException>(() => new ProductUnit("", 1));
        }
    }
}
