/*
 * Checks the shared configuration pieces: the XML config loader, the caching wrapper in front of
 * an app config, language string lookup, one-time database copying and the JSON user preferences
 * file. Each test builds its own files in the temp folder, except the preferences test, which has
 * to use the home folder and restores it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace BelleRio.Mobile.Shared.Tests
{
    public class ConfigTests
    {
        /// <summary>
        /// An in-memory ICacheThings: a missing key reads as null, and Add overwrites any earlier
        /// value.
        /// </summary>
        class Cache : ICacheThings
        {
            readonly Dictionary<string, object> _items = new Dictionary<string, object>();
            public object this[string key] => _items.TryGetValue(key, out var value) ? value : null;
            public void Add(string key, object value) => _items[key] = value;
            public void Remove(string key) => _items.Remove(key);
        }

        [Fact]
        public void ConfigFileThroughTheCachingWrapper()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, @"<Config>
  <Settings><AppTitle>Belle Rio</AppTitle><DataChannel>WINDAND</DataChannel><OpeningFilterNumDays>7</OpeningFilterNumDays><OtaUpdatePath>rio/</OtaUpdatePath></Settings>
  <Sections><Section><ID>EAT</ID><ProductTypes><int>1</int><int>2</int></ProductTypes><Sorters><string>ALPHAASC</string></Sorters></Section></Sections>
  <Filters><ProductFilter><ID>PLACE</ID><Options><Option><ID>ANY</ID><Default>true</Default></Option></Options><ExcludeFrom><string>EAT</string></ExcludeFrom></ProductFilter></Filters>
  <ProductTypes><ProductType><ID>EAT</ID><Key>1</Key><Filters><string>PLACE</string></Filters></ProductType></ProductTypes>
</Config>");
            var config = new XMLConfigLoader(path).GetOptions();
            // OpeningFilterNumDays comes back as an int, and the relative OtaUpdatePath rio/ gets
            // the https update host put in front.
            Assert.Equal(new object[] { "Belle Rio", "WINDAND", 7, "https://overtheairupdates.example/rio/" },
                new object[] { config.Settings.AppTitle, config.Settings.DataChannel, config.Settings.OpeningFilterNumDays, config.Settings.OtaUpdatePath });
            Assert.Equal(new[] { 1, 2 }, config.GetSectionByID("EAT").ProductTypes);
            // An unknown section gives null rather than an exception.
            Assert.Null(config.GetSectionByID("SLEEP"));
            Assert.True(config.Filters[0].Options[0].Default);
            Assert.Equal("EAT", config.Filters[0].ExcludeFrom[0]);
            Assert.Equal("PLACE", config.ProductTypes[0].Filters[0]);

            config.Settings.DatabaseFileName = "products.db";
            var inner = new TestConfig(config);
            var wrapper = new CachingAppConfigWrapper(inner, new Cache());
            // Two rounds of the five getters; the second round has to be served from the cache and
            // returns the same instances.
            for (var i = 0; i < 2; i++)
            {
                Assert.Same(config.Settings, wrapper.GetSettings());
                Assert.Same(config.Sections, wrapper.GetProductSections());
                Assert.Same(config.ProductTypes, wrapper.GetProductTypes());
                Assert.Same(config.Filters, wrapper.GetProductFilters());
                Assert.Equal("products.db", wrapper.GetSystemDatabasePath());
            }
            // Five inner calls in all, one per getter, show that the second round never reached
            // the inner config.
            Assert.Equal(5, inner.Calls);

            Assert.Throws<ArgumentNullException>(() => new XMLConfigLoader(null));
            Assert.Throws<ArgumentNullException>(() => new CachingAppConfigWrapper(inner, null));
        }

        [Fact]
        public void LanguageStrings()
        {
            Assert.Equal("Belle Rio", LanguageResources.Get("ApplicationName"));
            Assert.True(LanguageResources.IsDefined("YouAreHere"));
            Assert.False(LanguageResources.IsDefined("NoSuchString"));
            // A missing key throws unless a fallback is given; when the key exists, the fallback
            // is ignored.
            Assert.Throws<KeyNotFoundException>(() => LanguageResources.Get("NoSuchString"));
            Assert.Equal("Fallback", LanguageResources.Get("NoSuchString", "Fallback"));
            Assert.Equal("Belle Rio", LanguageResources.Get("ApplicationName", "Fallback"));
            // A blank key or an empty fallback is refused.
            Assert.Throws<ArgumentException>(() => LanguageResources.Get(" "));
            Assert.Throws<ArgumentException>(() => LanguageResources.Get("ApplicationName", ""));
        }

        [Fact]
        public void InitialiseDatabaseCopiesOnce()
        {
            var source = TestData.CreateDatabase();
            // The target is a fresh GUID-named path, so the first InitialiseDatabase copies the
            // file.
            var target = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            var helper = new SQLiteHelper(target);
            helper.InitialiseDatabase(new FileStreamFileCopier(source, target));
            helper.AddProductToItinerary(101);

            // A second initialise leaves the copied file alone: the itinerary row added since
            // survives, and the source never receives it.
            helper.InitialiseDatabase(new FileStreamFileCopier(source, target));
            Assert.True(helper.IsInItin(101));
            Assert.False(new SQLiteHelper(source).IsInItin(101));

            Assert.Throws<ArgumentNullException>(() => helper.InitialiseDatabase(null));
            Assert.Throws<ArgumentException>(() => new FileStreamFileCopier(source, " "));
        }

        [Fact]
        public void UserPreferencesSaveAndLoad()
        {
            // Mono reads the home folder once per process: the test keeps and restores any file already there.
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "settings.json");
            // Any existing file is held in memory and written back in finally.
            var kept = File.Exists(file) ? File.ReadAllText(file) : null;
            File.Delete(file);
            try
            {
                var loader = new UserPreferencesLoader();
                // Without a file, Load returns preferences with no hash rather than null.
                Assert.Null(loader.Load().LastDataHash);
                loader.Save(new UserPreferences { LastDataHash = "abc" });
                // A new loader reads what the first one saved, so the value reached the file.
                Assert.Equal("abc", new UserPreferencesLoader().Load().LastDataHash);
                Assert.Throws<ArgumentNullException>(() => loader.Save(null));
            }
            finally
            {
                File.Delete(file);
                if (kept != null)
                    File.WriteAllText(file, kept);
            }
        }
    }
}
