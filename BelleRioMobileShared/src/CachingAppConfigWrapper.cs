/*
 * Wraps another IGetAppConfigInformation and memoises each of its five results in an ICacheThings
 * store, using one fixed string key per getter. Every getter reads its key first and returns a hit
 * directly. On a miss it calls the wrapped source, passes the result to the cache and returns it,
 * so later calls can reuse it.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class CachingAppConfigWrapper : IGetAppConfigInformation
    {
        private readonly IGetAppConfigInformation _appConfig;
        private readonly ICacheThings _cache;

        public CachingAppConfigWrapper(
            IGetAppConfigInformation appConfig,
            ICacheThings cache)
        {
            // Both collaborators are checked here because every getter dereferences both of them.
            if (appConfig == null)
            {
                throw new ArgumentNullException("appConfig");
            }

            if (cache == null)
            {
                throw new ArgumentNullException("cache");
            }

            _appConfig = appConfig;
            _cache = cache;
        }

        public AppSettings GetSettings()
        {
            var key = "AppSettings";
            // The `as` cast turns a null entry, or an entry of another type, into null, and null
            // is treated as a miss.
            var value = _cache[key] as AppSettings;
            if (value != null)
            {
                return value;
            }

            value = _appConfig.GetSettings();
            // A null result from the wrapped source is still passed to Add, but it would read back
            // as a miss, so such a value is fetched again on each call.
            _cache.Add(key, value);
            return value;
        }

        public System.Collections.Generic.List<Section> GetProductSections()
        {
            var key = "ProductSections";
            var value = _cache[key] as System.Collections.Generic.List<Section>;
            if (value != null)
            {
                return value;
            }

            value = _appConfig.GetProductSections();
            _cache.Add(key, value);
            return value;
        }

        public System.Collections.Generic.List<ProductType> GetProductTypes()
        {
            var key = "ProductTypes";
            var value = _cache[key] as System.Collections.Generic.List<ProductType>;
            if (value != null)
            {
                return value;
            }

            value = _appConfig.GetProductTypes();
            _cache.Add(key, value);
            return value;
        }

        public System.Collections.Generic.List<ProductFilter> GetProductFilters()
        {
            var key = "ProductFilters";
            var value = _cache[key] as System.Collections.Generic.List<ProductFilter>;
            if (value != null)
            {
                return value;
            }

            value = _appConfig.GetProductFilters();
            _cache.Add(key, value);
            return value;
        }

        public string GetSystemDatabasePath()
        {
            // Each key must stay unique across the getters, or a getter's cast would treat another
            // getter's value as a miss.
            var key = "DatabasePath";
            var value = _cache[key] as string;
            if (value != null)
            {
                return value;
            }

            value = _appConfig.GetSystemDatabasePath();
            _cache.Add(key, value);
            return value;
        }
    }
}
