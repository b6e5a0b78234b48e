/*
 * Runs the shared library from the command line. It loads the XML config, prepares the SQLite
 * database, then prints the products, map markers and offers of the first section that has no
 * screen loader. Configuration flows from XMLConfigLoader through ConfigInformation into
 * CachingAppConfigWrapper, and every later step reads settings and the database path from that
 * wrapper. The database is initialised before SQLiteProductRetriever is created on the same path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelleRio.Mobile.Shared;

namespace BelleRio.Mobile.Shared.Example
{
    /// <summary>
    /// Calls the shared library as a client other than the Android app does:
    /// BelleRioSharedExample.exe CONFIG.XML PRODUCT-DATABASE (run where LanguageResources/ sits).
    /// </summary>
    class Program
    {
        /// <summary>
        /// A plain in-memory cache. A missing key reads as null, and Add on a key already present
        /// replaces its value instead of throwing as Dictionary.Add would.
        /// </summary>
        class Cache : ICacheThings
        {
            readonly Dictionary<string, object> _items = new Dictionary<string, object>();
            public object this[string key] { get { return _items.TryGetValue(key, out var value) ? value : null; } }
            public void Add(string key, object value) { _items[key] = value; }
            public void Remove(string key) { _items.Remove(key); }
        }

        /// <summary>
        /// Hands the loaded Config's own lists and settings straight to the library, with no
        /// copying or filtering.
        /// </summary>
        class ConfigInformation : IGetAppConfigInformation
        {
            readonly Config _config;

            public ConfigInformation(Config config) { _config = config; }

            public AppSettings GetSettings() { return _config.Settings; }
            public List<Section> GetProductSections() { return _config.Sections; }
            public List<ProductType> GetProductTypes() { return _config.ProductTypes; }
            public List<ProductFilter> GetProductFilters() { return _config.Filters; }
            /// <summary>
            /// Path.GetFullPath resolves a relative DatabaseFileName against the current working
            /// directory, so the folder the program runs in decides where the database lives.
            /// </summary>
            public string GetSystemDatabasePath() { return Path.GetFullPath(_config.Settings.DatabaseFileName); }
        }

        static int Main(string[] args)
        {
            // Exit code 2 marks wrong usage; 0 is returned only after the whole run.
            if (args.Length != 2)
            {
                Console.WriteLine("usage: BelleRioSharedExample.exe CONFIG.XML PRODUCT-DATABASE");
                return 2;
            }

            // The config file named by args[0] is loaded once here, and all later lookups of
            // settings, sections and the database path go through this wrapper.
            var appConfig = new CachingAppConfigWrapper(new ConfigInformation(new XMLConfigLoader(args[0]).GetOptions()), new Cache());
            var databasePath = appConfig.GetSystemDatabasePath();
            // The system database is initialised with a copier from the product database in
            // args[1], before any retriever opens that path.
            new SQLiteHelper(databasePath).InitialiseDatabase(new FileStreamFileCopier(args[1], databasePath));
            Console.WriteLine("{0}: database {1}", LanguageResources.Get("ApplicationName"), databasePath);

            var sections = appConfig.GetProductSections();
            // The section's position in the list doubles as the key passed to GetProductCriteria
            // and GetMappingStubs. When every section has a ScreenLoader, FindIndex gives -1 and
            // the indexer below throws ArgumentOutOfRangeException.
            var sectionKey = sections.FindIndex(s => string.IsNullOrEmpty(s.ScreenLoader));
            var section = sections[sectionKey];
            var retriever = new SQLiteProductRetriever(databasePath);
            Console.WriteLine("Section {0} ({1}):", section.ID, section.Title);
            var criteria = DataHelper.GetProductCriteria(section.ProductTypes, section.CategoryGroupsIfAny, sectionKey);
            foreach (var product in retriever.GetProducts(criteria, section.Sorters, null, false))
            {
                var row = new ProductListRowDisplay(product, appConfig.GetSettings());
                Console.WriteLine("  {0} [{1}] {2} | {3}", product.DMSProductKey, row.Row1, row.Row2, row.Row3);
            }

            // ToList enumerates the markers once, so the count printed matches the rows listed
            // after it.
            var stubs = retriever.GetMappingStubs(section.ProductTypes, section.CategoryGroupsIfAny, sectionKey).ToList();
            Console.WriteLine("Map: {0} markers", stubs.Count);
            foreach (var stub in stubs)
            {
                Console.WriteLine("  {0} at {1}, {2}", stub.Name, stub.Latitude, stub.Longitude);
            }

            foreach (var offer in retriever.GetOffers())
            {
                Console.WriteLine("Offer {0}: {1}", offer.Key, offer.Title);
                foreach (var offerProduct in retriever.GetOfferProducts(offer.Key))
                {
                    Console.WriteLine("  {0} {1}", offerProduct.Product.Name, offerProduct.ProductOfferDescription);
                }
            }
            return 0;
        }
    }
}
