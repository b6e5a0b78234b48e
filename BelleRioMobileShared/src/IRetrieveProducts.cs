using System.Collections.Generic;

namespace BelleRio.Mobile.Shared
{
    /// <summary>
    /// Interface declaring product retrieval: the caller of the product method must get back exactly what they requested. 
    /// This prevents changes of the filters for instance from interfering with already requested products.
    /// </summary>
    public interface IRetrieveProducts
    {
        IEnumerable<Product> GetProducts (ISQLCriterion[] criteria, string[] sorterIDs, IEnumerable<int> selectedItineraryProductKeysIfAny, bool fullProducts);

        IEnumerable<Product> GetProducts (ISQLCriterion[] criteria, string[] sorterIDs, IEnumerable<int> selectedItineraryProductKeysIfAny, bool fullProducts, int count);

        /// <summary>
        /// Gets the products from the database.
        /// </summary>
        /// <param name="productTypes">Product types.</param>
        /// <param name="categoryGroupsIfAny">Category groups if any.</param>
        /// <param name="productSectionKey">Product section key.</param>
        /// <param name="limit">The maximum number of results to return.</param>
        /// <param name="offset">The number of results to skip.</param>
        /// <param name="sortersIDs">Sorters IDs.</param>
        /// <param name="selectedItineraryProductKeysIfAny">Selected itinerary product keys if any.</param>
        /// <param name="fullProducts">If set to <c>true</c> full products.</param>
        IEnumerable<Product> GetProducts (int[] productTypes, int[] categoryGroupsIfAny, int productSectionKey, string[] sortersIDs, IEnumerable<int> selectedItineraryProductKeysIfAny, bool fullProducts, int limit, int offset);

        IEnumerable<MappingStub> GetMappingStubs (int[] productTypes, int[] categoryGroupsIfAny, int productSectionKey);

        IEnumerable<Offer> GetOffers ();

        Offer GetOffer (int offerKey);

        IEnumerable<OfferProduct> GetOfferProducts (int offerKey);

        IEnumerable<OfferProduct> GetOfferProducts (int offerKey, int productKey);

        OfferProduct GetOfferProduct (int offerProductKey);
    }
}
