/*
 * Builds the seeded SQLite product database that the test classes open, plus a Config and an
 * IGetAppConfigInformation wrapper over it. CreateDatabase writes the schema and rows to a new
 * temporary file and returns its path. CreateConfig takes such a path and adds settings, two
 * product types, three filters and twelve sections. TestConfig hands those parts out and counts
 * each read. ZOPENING times hold seconds since 1 Jan 2001, the same base as Now, so openings can
 * be placed relative to the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelleRio.Mobile.Shared.Tests
{
    /// <summary>A product database with the tables and columns the library queries, and a config over it.</summary>
    public static class TestData
    {
        /// <summary>
        /// Computed once, when the type is first used, so every opening placed from it shares one
        /// reference point. For example, Now - 3600 is an hour before that moment.
        /// </summary>
        public static readonly int Now = (int)(DateTime.UtcNow - new DateTime(2001, 1, 1)).TotalSeconds;

        public static string CreateDatabase()
        {
            // GetTempFileName creates an empty file, which SQLite opens as an empty database.
            var path = Path.GetTempFileName();
            var db = new SQLiteHelper(path);
            // ZOPENING.ZPRODUCT and the Z_1PRODUCTS and Z_4PRODUCTS links refer to ZPRODUCT.Z_PK,
            // while OfferProducts.ProductKey and zProdFacility.ProductKey hold ZKEY values such as
            // 101. Concert's opening runs from an hour before Now to three days after. The daily
            // openings are inserted day 2 first.
            foreach (var sql in new[]
            {
                "CREATE TABLE ZPRODUCT (Z_PK INTEGER PRIMARY KEY, ZKEY INTEGER, ZPRODUCTTYPE INTEGER, ZPRODUCTNAME TEXT, ZPRIMARYCATEGORY TEXT, ZSECONDARYCATEGORIES TEXT, ZSTARRATING INTEGER, ZLATITUDE FLOAT, ZLONGITUDE FLOAT, ZDESCRIPTION TEXT, ZPICTURES TEXT, ZADDRESS1 TEXT, ZADDRESS2 TEXT, ZADDRESS3 TEXT, ZADDRESS4 TEXT, ZADDRESS5 TEXT, ZPOSTCODE TEXT, ZPLACENAME TEXT, ZTELEPHONE TEXT, ZEMAIL TEXT, ZWEBSITE TEXT, ZLISTINGLEVEL INTEGER)",
                "CREATE TABLE ZOPENING (Z_PK INTEGER PRIMARY KEY, ZPRODUCT INTEGER, ZOPEN INTEGER, ZFROMDATE INTEGER, ZTODATE INTEGER)",
                "CREATE TABLE ZDAILYOPENING (Z_PK INTEGER PRIMARY KEY, ZOPENING INTEGER, ZOPEN INTEGER, ZDAY INTEGER, ZFROMTIME INTEGER, ZTOTIME INTEGER)",
                "CREATE TABLE ZUNIT (Z_PK INTEGER PRIMARY KEY, ZPRODUCT INTEGER, ZNAME TEXT, ZGUIDEPRICE FLOAT)",
                "CREATE TABLE useritineraries (key INTEGER PRIMARY KEY, product_fkey INTEGER)",
                "CREATE TABLE Z_1PRODUCTS (Z_1CATGROUPS INTEGER, Z_5PRODUCTS INTEGER)",
                "CREATE TABLE Z_4PRODUCTS (Z_4POLYGONS INTEGER, Z_5PRODUCTS1 INTEGER)",
                "CREATE TABLE zProdFacility (ProductKey INTEGER, FacilityKey INTEGER)",
                "CREATE TABLE Offers (OfferKey INTEGER, Name TEXT, Image TEXT, Description TEXT, Terms TEXT, ValidFrom DATETIME, ValidTo DATETIME)",
                "CREATE TABLE OfferProducts (OfferProductKey INTEGER, OfferKey INTEGER, ProductKey INTEGER, DescriptionOverride TEXT, ValidFrom DATETIME, ValidTo DATETIME, SortOrder INTEGER)",
                "INSERT INTO ZPRODUCT VALUES (1, 101, 1, 'Beach Cafe', 'Cafe', 'Seafood', 4, 50.1, -5.1, 'By the sea', 'a.jpg,b.jpg', '1 Sea Road', '', 'Harbour', 'Bellford', '', 'BR1 1AA', 'Belle Town', '0123', 'cafe@example.com', 'http://cafe.example', 2)",
                "INSERT INTO ZPRODUCT VALUES (2, 102, 1, 'Abbey Hotel', 'Hotel', 'Spa', 2, 50.2, -5.2, NULL, 'h.jpg', NULL, NULL, NULL, NULL, NULL, NULL, 'Rio Village', NULL, NULL, NULL, 0)",
                "INSERT INTO ZPRODUCT VALUES (3, 103, 2, 'Concert', 'Music', NULL, 0, 50.3, -5.3, NULL, 'c.jpg', 'Hall', NULL, NULL, NULL, NULL, NULL, 'Belle Town', NULL, NULL, NULL, 1)",
                "INSERT INTO ZOPENING VALUES (10, 1, 1, 86400, 1500000000)",
                $"INSERT INTO ZOPENING VALUES (12, 3, 1, {Now - 3600}, {Now + 86400 * 3})",
                "INSERT INTO ZDAILYOPENING VALUES (20, 10, 1, 2, 32400, 61200)",
                "INSERT INTO ZDAILYOPENING VALUES (21, 10, 1, 1, 36000, 57600)",
                "INSERT INTO ZUNIT VALUES (30, 1, 'Lunch', 12.5)",
                "INSERT INTO ZUNIT VALUES (31, 1, 'Snack', 4)",
                "INSERT INTO Z_1PRODUCTS VALUES (7, 2)",
                "INSERT INTO Z_4PRODUCTS VALUES (9, 1)",
                "INSERT INTO zProdFacility VALUES (102, 5)",
                "INSERT INTO Offers VALUES (1, 'Summer deal', 'o.jpg', 'Two for one', 'Weekdays', NULL, NULL)",
                "INSERT INTO Offers VALUES (2, 'Spa break', 'p.jpg', NULL, NULL, NULL, NULL)",
                "INSERT INTO OfferProducts VALUES (5, 1, 102, 'Dinner too', NULL, NULL, 2)",
                "INSERT INTO OfferProducts VALUES (6, 1, 101, NULL, NULL, NULL, 1)",
                "INSERT INTO OfferProducts VALUES (7, 2, 102, NULL, NULL, NULL, 1)",
            })
            {
                // Each statement runs on its own, in array order, so every CREATE TABLE comes
                // before the inserts into that table.
                db.ExecuteNonQuery(sql);
            }
            return path;
        }

        /// <summary>
        /// Fills the lists a new Config provides and uses the given path as the database file name.
        /// </summary>
        public static Config CreateConfig(string databasePath)
        {
            var config = new Config();
            config.Settings.DataChannel = "WINDAND";
            config.Settings.DatabaseFileName = databasePath;
            config.Settings.OpeningFilterNumDays = 3;
            // EAT and EVENT carry the ZPRODUCTTYPE keys 1 and 2 used by the seed rows, and only
            // EVENT lists GRADING.
            config.ProductTypes.Add(new ProductType { ID = "EAT", Key = 1, Filters = new List<string> { "PLACE", "OPENINGS", "ITIN" } });
            config.ProductTypes.Add(new ProductType { ID = "EVENT", Key = 2, Filters = new List<string> { "PLACE", "OPENINGS", "ITIN", "GRADING" } });
            // The lookup selects distinct place names, with #PT# and #CATFILTERENABLED# kept as
            // literal tokens in the SQL. ANY is the protected default option that deselects the
            // others.
            config.Filters.Add(new ProductFilter
            {
                ID = "PLACE", Name = "Place",
                Lookup = "SELECT DISTINCT ZPLACENAME ID, ZPLACENAME Name, ZPLACENAME Value FROM ZPRODUCT WHERE ZPRODUCTTYPE IN (#PT#) AND #CATFILTERENABLED# = 0 ORDER BY 1",
                Options = { new Option { ID = "ANY", Name = "Anywhere", Protected = true, Default = true, DeselectsAllOthers = true }, new Option { ID = "OLD", Name = "Gone" } }
            });
            // EAT lists OPENINGS among its filters, and this filter's ExcludeFrom also names EAT,
            // so both settings apply to that type.
            config.Filters.Add(new ProductFilter { ID = "OPENINGS", Name = "When", Special = "DATES", ExcludeFrom = { "EAT" } });
            config.Filters.Add(new ProductFilter { ID = "ITIN", Name = "Itinerary", Special = "ITIN", Group = "one" });
            // FilterHelper keeps applied filters per section key for the whole run: each test takes its own key.
            for (var i = 0; i < 12; i++)
            {
                // Even indexes get an EAT section for type 1 sorted ALPHAASC. Odd ones get an ALL
                // section for types 1 and 2 with no sorters. That makes six of each.
                config.Sections.Add(i % 2 == 0
                    ? new Section { ID = "EAT", ProductTypes = new[] { 1 }, Sorters = new[] { "ALPHAASC" } }
                    : new Section { ID = "ALL", ProductTypes = new[] { 1, 2 } });
            }
            return config;
        }
    }

    /// <summary>Hands out a <see cref="Config" /> as the app's config does, counting the calls.</summary>
    public class TestConfig : IGetAppConfigInformation
    {
        /// <summary>
        /// Its parts are returned as they are, so callers get the same list objects, and changes
        /// they make show up in later calls.
        /// </summary>
        readonly Config _config;
        /// <summary>
        /// Incremented by every getter, so a test can check how often the configuration is read.
        /// </summary>
        public int Calls;

        public TestConfig(Config config) { _config = config; }

        public AppSettings GetSettings() { Calls++; return _config.Settings; }
        public List<Section> GetProductSections() { Calls++; return _config.Sections; }
        public List<ProductType> GetProductTypes() { Calls++; return _config.ProductTypes; }
        public List<ProductFilter> GetProductFilters() { Calls++; return _config.Filters; }
        /// <summary>
        /// Returns the settings' DatabaseFileName, the same path CreateConfig was given.
        /// </summary>
        public string GetSystemDatabasePath() { Calls++; return _config.Settings.DatabaseFileName; }
    }
}
