/*
 * Checks how offers and their products are read from the seeded test database, how date windows on
 * offers and offer products decide what is listed, how the user itinerary keeps product ids, and
 * how suggested itineraries are picked per data channel. Each test opens a SQLiteProductRetriever
 * or SQLiteHelper on the same database path. Any extra rows a test needs go in through
 * SQLiteHelper before it queries.
 */
using System;
using System.Linq;
using Xunit;

namespace BelleRio.Mobile.Shared.Tests
{
    public class OfferItineraryTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own freshly seeded
        /// temporary database and never sees rows inserted by another.
        /// </summary>
        readonly string _db = TestData.CreateDatabase();

        [Fact]
        public void OffersAndTheirProducts()
        {
            var retriever = new SQLiteProductRetriever(_db);
            Assert.Equal(new[] { "Summer deal", "Spa break" }, retriever.GetOffers().Select(o => o.Title));

            var offer = retriever.GetOffer(1);
            Assert.Equal(new[] { "o.jpg", "Two for one", "Weekdays" }, new[] { offer.Image, offer.DescriptionIfAny, offer.TermsAndConditionsIfAny });
            Assert.Null(retriever.GetOffer(2).DescriptionIfAny);

            var products = retriever.GetOfferProducts(1).ToList();
            // Offer 1 has offer products 5 (SortOrder 2) and 6 (SortOrder 1), so the expected 6, 5
            // shows rows come back by SortOrder, not by key.
            Assert.Equal(new[] { 6, 5 }, products.Select(p => p.OfferProductKey));
            // Its image is the first entry of the comma-separated 'a.jpg,b.jpg' pictures column.
            Assert.Equal(new object[] { 101, "Beach Cafe", "Cafe", "a.jpg", 2, 4 },
                new object[] { products[0].Product.DMSProductKey, products[0].Product.Name, products[0].Product.PrimaryCategoryIfAny, products[0].Product.Image, products[0].Product.ListingLevel, products[0].Product.StarRating });
            Assert.Equal("Dinner too", products[1].ProductOfferDescription);

            // OfferProducts.ProductKey holds the product's ZKEY, so filtering offer 1 by 102
            // leaves only offer product 5.
            Assert.Equal(5, retriever.GetOfferProducts(1, 102).Single().OfferProductKey);
            var offerProduct = retriever.GetOfferProduct(7);
            Assert.Equal(new object[] { "Spa break", "Abbey Hotel" }, new object[] { offerProduct.Offer.Title, offerProduct.Product.Name });
        }

        [Fact]
        public void UnknownOffersThrowAndOffersWithoutProductsAreLeftOut()
        {
            var retriever = new SQLiteProductRetriever(_db);
            Assert.Throws<ArgumentException>(() => retriever.GetOffer(9));
            Assert.Throws<ArgumentException>(() => retriever.GetOfferProduct(9));
            // Product 103 has no row under offer 1, so the result is empty rather than an
            // exception.
            Assert.Empty(retriever.GetOfferProducts(1, 103));

            // Offer 3 gets no OfferProducts rows, so GetOffers is still expected to list only keys
            // 1 and 2.
            new SQLiteHelper(_db).ExecuteNonQuery("INSERT INTO Offers VALUES (3, 'Lonely', 'l.jpg', NULL, NULL, NULL, NULL)");
            Assert.Equal(new[] { 1, 2 }, retriever.GetOffers().Select(o => o.Key));
        }

        [Fact]
        public void OffersRunningTodayAndUpcomingEventsAreOffered()
        {
            var db = new SQLiteHelper(_db);
            // SQLite's date('now') is the UTC date, so offer 3 runs from nine days ago to nine
            // days ahead.
            db.ExecuteNonQuery("INSERT INTO Offers VALUES (3, 'Autumn', 'a.jpg', NULL, NULL, date('now', '-9 day'), date('now', '+9 day'))");
            // Offer product 8 (Beach Cafe) is current, 9 (Abbey Hotel) ended yesterday and is
            // expected to drop out, and 10 (Concert) has no dates.
            db.ExecuteNonQuery("INSERT INTO OfferProducts VALUES (8, 3, 101, NULL, date('now', '-1 day'), date('now', '+1 day'), 1)");
            db.ExecuteNonQuery("INSERT INTO OfferProducts VALUES (9, 3, 102, NULL, date('now', '-9 day'), date('now', '-1 day'), 2)");
            db.ExecuteNonQuery("INSERT INTO OfferProducts VALUES (10, 3, 103, NULL, NULL, NULL, 3)");
            // Adds a further Concert opening two to three days ahead, in seconds since 1 Jan 2001
            // like TestData.Now. The 3 here is the Z_PK, not the ZKEY.
            db.ExecuteNonQuery($"INSERT INTO ZOPENING VALUES (13, 3, 1, {TestData.Now + 86400 * 2}, {TestData.Now + 86400 * 3})");
            var retriever = new SQLiteProductRetriever(_db);

            Assert.Equal(new[] { 1, 2, 3 }, retriever.GetOffers().Select(o => o.Key));
            var products = retriever.GetOfferProducts(3).ToList();
            Assert.Equal(new[] { "Beach Cafe", "Concert" }, products.Select(p => p.Product.Name));
            Assert.Equal(DateTime.UtcNow.Date.AddDays(-1), products[0].ValidFrom);
            Assert.Equal("Beach Cafe,Concert", string.Join(",", retriever.GetProducts(new[] { new OfferCriterion(3) }, new[] { "ALPHAASC" }, null, false).Select(p => p.Name)));
        }

        [Fact]
        public void UserItineraryAddRemove()
        {
            var db = new SQLiteHelper(_db);
            db.AddProductToItinerary(103);
            db.AddProductToItinerary(101);
            Assert.True(db.IsInItin(101));
            // Ids come back in the order they were added, 103 before 101, not sorted.
            Assert.Equal(new[] { 103, 101 }, db.GetUserItineraryIds());
            db.RemoveProductFromItinerary(103);
            Assert.False(db.IsInItin(103));
            Assert.Equal(new[] { 101 }, db.GetUserItineraryIds());
        }

        [Fact]
        public void SuggestedItinerariesByChannel()
        {
            var channels = new[] { "iPBrighton", "DISCHESH", "VisitDorsetiPhone", "WINDAND", "ERTCDroid", "AndroidNGI", "OHIPHONE", "iPBournemouth", "NQYiPhone", "ENiPho", "IOWIPHONE", "CotsAppiPh" };
            var tables = channels.Select(c => new StaticSuggestedItinerariesRetriever(c).GetSuggestedItineraries()).ToList();
            Assert.All(tables, t => Assert.NotEmpty(t));
            // Counting distinct first titles checks that no two channels share a table.
            Assert.Equal(channels.Length, tables.Select(t => t.Keys.First()).Distinct().Count());
            Assert.Equal(new[] { 23821, 24181 }, tables[5]["24 hours in NewcastleGateshead"].Take(2));

            // A lower-case WINDAND finds no table, so channel names must match case exactly. An
            // empty name throws instead.
            Assert.Empty(new StaticSuggestedItinerariesRetriever("windand").GetSuggestedItineraries());
            Assert.Throws<ArgumentNullException>(() => new StaticSuggestedItinerariesRetriever(""));
        }
    }
}
