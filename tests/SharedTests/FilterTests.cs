/*
 * Tests FilterHelper and FilterRetriever against a database and config built by TestData, checking
 * through SectionProducts which names a section's query returns. Each test instance builds a fresh
 * database file and config. FilterHelper's methods are static and keep applied options by section
 * number, and the tests apply options to different sections.
 */
using System;
using System.Linq;
using Xunit;

namespace BelleRio.Mobile.Shared.Tests
{
    public class FilterTests
    {
        readonly string _db = TestData.CreateDatabase();
        readonly Config _config;
        readonly TestConfig _appConfig;

        public FilterTests()
        {
            _config = TestData.CreateConfig(_db);
            _appConfig = new TestConfig(_config);
        }

        /// <summary>
        /// Builds the criteria from the section's product types and category groups for that
        /// section number, sorts them ALPHAASC and joins the names with commas.
        /// </summary>
        string SectionProducts(int section)
        {
            var s = _config.Sections[section];
            var products = new SQLiteProductRetriever(_db).GetProducts(DataHelper.GetProductCriteria(s.ProductTypes, s.CategoryGroupsIfAny, section), new[] { "ALPHAASC" }, null, false);
            return string.Join(",", products.Select(p => p.Name));
        }

        [Fact]
        public void DefaultsThenChosenOptionsQueryTheSection()
        {
            // With product 102 in the itinerary and section 1's defaults applied, only Abbey Hotel
            // is listed.
            new SQLiteHelper(_db).AddProductToItinerary(102);
            FilterHelper.ApplyDefaultFilters(new FilterRetriever(1, _appConfig), 1);
            Assert.Equal("Abbey Hotel", SectionProducts(1));

            var filters = FilterHelper.GetFilters(new FilterRetriever(1, _appConfig));
            // The itinerary option is added with true and the openings option with false.
            FilterHelper.AddFilterOption(filters.Single(f => f.ID == "ITIN").Options.Single(o => o.ID == "1-DAYCLASSICWINDSORITINERARY"), 1, "ITIN", true);
            FilterHelper.AddFilterOption(filters.Single(f => f.ID == "OPENINGS").Options[0], 1, "OPENINGS", false);
            // Row 3 takes key 43983, the first key in the chosen itinerary's list, and becomes the
            // one product returned: Concert.
            new SQLiteHelper(_db).ExecuteNonQuery("UPDATE ZPRODUCT SET ZKEY = 43983 WHERE Z_PK = 3");
            Assert.Equal("Concert", SectionProducts(1));
        }

        [Fact]
        public void FiltersAreTheSectionsCommonOnesWithLookupsAndSpecials()
        {
            var filters = new FilterRetriever(1, _appConfig).GetFilters();
            // Section 1's filters come back in this order.
            Assert.Equal(new[] { "PLACE", "OPENINGS", "ITIN" }, filters.Select(f => f.ID));
            Assert.Equal(new[] { "ANY", "Belle Town", "Rio Village" }, filters[0].Options.Select(o => o.ID));
            // The openings options start with Today and Tomorrow, three in all.
            Assert.Equal(new[] { "Today", "Tomorrow" }, filters[1].Options.Take(2).Select(o => o.Name));
            Assert.Equal(3, filters[1].Options.Count);
            var itin = filters[2].Options;
            // MYITIN comes first; the configured itineraries after it carry comma-separated
            // product keys as their Value.
            Assert.Equal(new[] { "MYITIN", "Something" }, new[] { itin[0].ID, itin[0].Value });
            Assert.Equal(new[] { "1-DAYCLASSICWINDSORITINERARY", "43983,264371,43213,423171,281281,348811" }, new[] { itin[1].ID, itin[1].Value });
            Assert.Equal(7, itin.Count);

            // The special options are added once; the excluded filter is left out of the EAT section.
            Assert.Equal(7, new FilterRetriever(1, _appConfig).GetFilters()[2].Options.Count);
            // OPENINGS is excluded from section 0.
            Assert.Equal(new[] { "PLACE", "ITIN" }, new FilterRetriever(0, _appConfig).GetFilters().Select(f => f.ID));
        }

        [Fact]
        public void SectionUsesFiltersAndConfigErrors()
        {
            Assert.True(FilterHelper.SectionUsesFilters(new FilterRetriever(0, _appConfig)));
            _config.ProductTypes[0].Filters = new[] { "OPENINGS" }.ToList();
            // Once the product type lists only OPENINGS, which section 0 excludes, the section no
            // longer uses filters.
            Assert.False(new FilterRetriever(0, _appConfig).SectionUsesFilters());

            _config.ProductTypes[0].Filters.Add("NOPE");
            // An unknown filter ID, NOPE, makes both calls throw NotSupportedException.
            Assert.Throws<NotSupportedException>(() => new FilterRetriever(0, _appConfig).SectionUsesFilters());
            Assert.Throws<NotSupportedException>(() => new FilterRetriever(0, _appConfig).GetFilters());

            _config.ProductTypes[0].Filters = new[] { "OPENINGS" }.ToList();
            _config.Filters[1].Special = "WEATHER";
            _config.Filters[1].ExcludeFrom.Clear();
            // A special of WEATHER, with the filter's exclusions cleared, throws
            // NotImplementedException and leaves SpecialPopulated false.
            Assert.Throws<NotImplementedException>(() => new FilterRetriever(0, _appConfig).GetFilters());
            Assert.False(_config.Filters[1].SpecialPopulated);
        }

        [Fact]
        public void GroupsDeselectAllOptionsAndDefaults()
        {
            // Section 11 has nothing applied, so the count is 0.
            Assert.Equal(0, FilterHelper.TotalCount(11));
            FilterHelper.ApplyDefaultFilters(new FilterRetriever(3, _appConfig), 3);
            // Defaults applied twice still leave two options, one per filter.
            FilterHelper.ApplyDefaultFilters(new FilterRetriever(3, _appConfig), 3);
            Assert.True(FilterHelper.IsApplied(3, "PLACE", "ANY"));
            Assert.True(FilterHelper.IsApplied(3, "ITIN", "MYITIN"));
            Assert.Equal(2, FilterHelper.TotalCount(3));

            var options = FilterHelper.GetFilters(new FilterRetriever(3, _appConfig));
            Option town = options[0].Options[1], village = options[0].Options[2];
            // Picking a town and then a village in PLACE unticks ANY while both stay applied.
            FilterHelper.AddFilterOption(town, 3, "PLACE", false);
            FilterHelper.AddFilterOption(village, 3, "PLACE", false);
            Assert.False(FilterHelper.IsApplied(3, "PLACE", "ANY"));

            // Added with true, the chosen itinerary option leaves MYITIN unapplied.
            FilterHelper.AddFilterOption(options[2].Options[1], 3, "ITIN", true);
            Assert.False(FilterHelper.IsApplied(3, "ITIN", "MYITIN"));

            FilterHelper.RemoveFilterOption(town, 3, "PLACE");
            Assert.Equal(new[] { "Rio Village" }, FilterHelper.GetAppliedFilterOptions(3)["PLACE"].Select(o => o.ID));
            FilterHelper.RemoveFilterOption(village, 3, "PLACE");
            // Once the last place option is removed, ANY is applied again.
            Assert.True(FilterHelper.IsApplied(3, "PLACE", "ANY"));

            FilterHelper.AddFilterOption(village, 3, "PLACE", false);
            // Adding ANY clears the other options in its group.
            FilterHelper.AddFilterOption(options[0].Options[0], 3, "PLACE", false);
            Assert.Equal(new[] { "ANY" }, FilterHelper.GetAppliedFilterOptions(3)["PLACE"].Select(o => o.ID));
        }

        [Fact]
        public void FilterValuesBecomeCriteria()
        {
            FilterHelper.AddFilterOption(new Option { ID = "X", Value = "x" }, 5, "CATGROUP", false);
            FilterHelper.AddFilterOption(new Option { ID = "K", Value = "101,102" }, 5, "ITIN", false);
            // The CATGROUP option plus ITIN keys 101 and 102 give section 5 these two products.
            Assert.Equal("Abbey Hotel,Beach Cafe", SectionProducts(5));

            FilterHelper.AddFilterOption(new Option { ID = "7", Value = "7" }, 5, "CATGROUP", false);
            FilterHelper.AddFilterOption(new Option { ID = "2", Value = "2" }, 5, "GRADING", false);
            // Adding category 7 and grading 2 narrows the list to one product.
            Assert.Equal("Abbey Hotel", SectionProducts(5));

            FilterHelper.AddFilterOption(new Option { ID = "S", Value = "1" }, 7, "SHOPS", false);
            // The SHOPS option throws NotImplementedException once the query is built; a blank
            // name is refused.
            Assert.Throws<NotImplementedException>(() => SectionProducts(7));
            Assert.Throws<ArgumentException>(() => FilterHelper.GetIdFromName(" "));
        }
    }
}
