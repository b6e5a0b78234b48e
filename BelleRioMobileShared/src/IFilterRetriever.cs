using System.Collections.Generic;

namespace BelleRio.Mobile.Shared
{
    public interface IFilterRetriever
    {
        /// <summary>
        /// returns filters for the section appropriate to the current user interface.
        /// </summary>
        /// <returns></returns>
        List<ProductFilter> GetFilters();

        /// <summary>
        /// returns true if the retriever uses a filter list.
        /// </summary>
        /// <returns></returns>
        bool SectionUsesFilters();
        
    }
}
