using System.Collections.Generic;

namespace BelleRio.Mobile.Shared
{
    /// <summary>
    /// Interface to retrieving configuration information needed by the app. This is used to assert decoupling from the application layers
    /// that also query for meta information (such as settings).
    /// </summary>
    public interface IGetAppConfigInformation
    {
        AppSettings GetSettings();

        List<Section> GetProductSections();

        List<ProductType> GetProductTypes();

        List<ProductFilter> GetProductFilters();

        string GetSystemDatabasePath();
    }
}
