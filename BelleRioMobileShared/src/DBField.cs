/*
 * Maps each product, opening, unit, itinerary and offer column the app reads to a pair of strings
 * given through the StringValue attribute. The first string is the SQL expression to select,
 * qualified by a table alias, and the second is the column name for the result. Members are
 * grouped by the alias in that first string: p, po, ui, i, u, do, o and op. Members take implicit
 * integer values from 0 in declaration order, so inserting one renumbers every member after it.
 */
namespace BelleRio.Mobile.Shared
{
    public enum DBField
    {
        /// <summary>
        /// The primary key of the p table is exposed under the name _id rather than a
        /// Product-prefixed name.
        /// </summary>
        [StringValue("p.Z_PK", "_id")]
        LocalProductKey,
        [StringValue("p.ZKEY", "DMSProductKey")]
        DMSProductKey,

        [StringValue("p.ZPRODUCTTYPE", "ProductType")]
        ProductType,
        [StringValue("p.ZPRODUCTNAME", "ProductName")]
        ProductName,
        [StringValue("p.ZPRIMARYCATEGORY", "ProductCategory")]
        PrimaryCategory,
        [StringValue("p.ZSECONDARYCATEGORIES", "ProductSecondaryCategories")]
        SecondaryCategories,
        [StringValue("p.ZSTARRATING", "ProductStarRating")]
        StarRating,
        [StringValue("p.ZLATITUDE", "ProductLatitude")]
        Latitude,
        [StringValue("p.ZLONGITUDE", "ProductLongitude")]
        Longitude,
        [StringValue("p.ZDESCRIPTION", "ProductDescription")]
        Description,
        [StringValue("p.ZPICTURES", "ProductImages")]
        Images,
        [StringValue("p.ZADDRESS1", "ProductAddress1")]
        Address1,
        [StringValue("p.ZADDRESS2", "ProductAddress2")]
        Address2,
        [StringValue("p.ZADDRESS3", "ProductAddress3")]
        Address3,
        [StringValue("p.ZADDRESS4", "ProductAddress4")]
        Address4,
        [StringValue("p.ZADDRESS5", "ProductAddress5")]
        Address5,
        [StringValue("p.ZPOSTCODE", "ProductPostcode")]
        Postcode,
        [StringValue("p.ZPLACENAME", "ProductPlaceName")]
        PlaceName,
        [StringValue("p.ZTELEPHONE", "ProductTelephone")]
        Telephone,
        [StringValue("p.ZEMAIL", "ProductEmail")]
        Email,
        [StringValue("p.ZWEBSITE", "ProductWebsite")]
        Website,
        /// <summary>
        /// Shares the second value Open with DailyOpeningOpen, so only the alias in the first
        /// value, po versus do, tells the two apart.
        /// </summary>
        [StringValue("po.ZOPEN", "Open")]
        ProductOpeningOpen,
        /// <summary>
        /// IfNull turns a null date into 0, so a row with no date set yields a number rather than
        /// null.
        /// </summary>
        [StringValue("IfNull(po.ZFROMDATE, 0)", "ProductOpenFrom")]
        OpenFrom,
        [StringValue("IfNull(po.ZTODATE, 0)", "ProductOpenTo")]
        OpenTo,
        [StringValue("po.Z_PK", "ProductOpeningKey")]
        OpeningKey,
        [StringValue("ui.key", "ProductInUserItinerary")]
        InUserItinerary,

        [StringValue("i.product_fkey", "ItineraryProductForeignkey")]
        ItineraryProductForeignKey,

        [StringValue("u.Z_PK", "UnitKey")]
        UnitPrimaryKey,
        [StringValue("u.ZPRODUCT", "UnitProductForeignKey")]
        UnitProductForeignKey,
        [StringValue("u.ZNAME", "UnitName")]
        UnitName,
        [StringValue("u.ZGUIDEPRICE", "GuidePrice")]
        UnitQuidePrice,

        [StringValue("do.ZOPEN", "Open")]
        DailyOpeningOpen,
        /// <summary>
        /// As with OpenFrom and OpenTo, a null time yields 0 here and in DailyOpeningToTime.
        /// </summary>
        [StringValue("IfNull(do.ZFROMTIME, 0)", "FromTime")]
        DailyOpeningFromTime,
        [StringValue("IfNull(do.ZTOTIME, 0)", "ToTime")]
        DailyOpeningToTime,
        [StringValue("do.ZOPENING", "DailyOpeningForeignKey")]
        DailyOpeningForeignKey,
        [StringValue("do.ZDAY", "DailyOpeningDay")]
        DailyOpeningDay,

        [StringValue("p.ZLISTINGLEVEL", "ListingLevel")]
        ListingLevel,

        /// <summary>
        /// The second values OfferKey, ValidFrom and ValidTo recur for the op members below, so
        /// only the o or op alias separates offer columns from offer product columns.
        /// </summary>
        [StringValue("o.OfferKey", "OfferKey")]
        OfferOfferKey,
        [StringValue("o.Name", "Name")]
        OfferName,
        [StringValue("o.Image", "Image")]
        OfferImage,
        [StringValue("o.Description", "Description")]
        OfferDescription,
        [StringValue("o.Terms", "Terms")]
        OfferTerms,
        [StringValue("o.ValidFrom", "ValidFrom")]
        OfferValidFrom,
        [StringValue("o.ValidTo", "ValidTo")]
        OfferValidTo,

        [StringValue("op.OfferKey", "OfferKey")]
        OfferProductOfferKey,
        [StringValue ("op.ProductKey", "ProductKey")]
        OfferProductProductKey,
        [StringValue ("op.OfferProductKey", "OfferProductKey")]
        OfferProductOfferProductKey,
        [StringValue ("op.DescriptionOverride", "DescriptionOverride")]
        OfferProductDescriptionOverride,
        [StringValue ("op.ValidFrom", "ValidFrom")]
        OfferProductValidFrom,
        [StringValue ("op.ValidTo", "ValidTo")]
        OfferProductValidTo,
        [StringValue ("op.SortOrder", "SortOrder")]
        OfferProductSortOrder
    }
}
