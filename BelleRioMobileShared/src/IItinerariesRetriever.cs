using System.Collections.Generic;

namespace BelleRio.Mobile.Shared
{
    /// <summary>
    /// Is the interface that Itineraries use to retrieve items to display within a
    /// particular menu list.
    /// Providers and Itineraries use varying data sources and therefore differing menus
    /// must be constructed based on the source that they are going to be operating against.
    /// </summary>
    public interface IItinerariesRetriever
    {
        /// <summary>
        /// Protocol declaring the return of the provider list, as a List, ready to be populated within
        /// a view lists.
        /// </summary>
        /// <returns></returns>
        List<Product> GetProducts();
    }
}
