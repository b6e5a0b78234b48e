using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;

namespace BelleRio.Mobile.Shared
{
    /// <summary>
    /// Retriever to pull products based on an SQL criteria string.
    /// </summary>
    public class SQLiteProductRetriever : IRetrieveProducts
    {
        private readonly string _databaseFileName;

        /// <summary>
        /// Initializes the class with the file name of the database.
        /// </summary>
        public SQLiteProductRetriever(string databaseFileName)
        {
            if (string.IsNullOrWhiteSpace(databaseFileName))
                throw new ArgumentException("databaseFileName must not be null, empty, or whitespace.");

            _databaseFileName = databaseFileName;
        }

        /// <summary>
        /// Retrieves the IDs of all products that fulfill the specified criteria (including in their order they are listed in the array).
        /// </summary>
        public IEnumerable<Product> GetProducts(ISQLCriterion[] criteria, string[] sorterIDs, IEnumerable<int> selectedItineraryProductKeysIfAny, bool fullProducts)
        {
            string productSQL = DataHelper.GetProductListQuery(criteria, sorterIDs, selectedItineraryProductKeysIfAny, fullProducts, 0);
            return GetProducts(productSQL, fullProducts);
        }


        /// <summary>
        /// Retrieves the IDs of all products that fulfill the specified criteria (including in their order they are listed in the array) with an optional LIMIT clause.
        /// </summary>
        public IEnumerable<Product> GetProducts(ISQLCriterion[] criteria, string[] sorterIDs, IEnumerable<int> selectedItineraryProductKeysIfAny, bool fullProducts, int count)
        {
            string productSQL = DataHelper.GetProductListQuery(criteria, sorterIDs, selectedItineraryProductKeysIfAny, fullProducts, count);
            return GetProducts(productSQL, fullProducts);
        }


        /// <summary>
        /// Loads the products from a specific category group.
        /// <br />Note that the specified category group is ensured to be last in the <b>Product.CategorieGroups</b> array of each returned product.
        /// </summary>
        public IEnumerable<Product> GetProducts(int[] productTypes, int[] categoryGroupsIfAny, int productSectionKey, string[] sorterIDs, IEnumerable<int> selectedItineraryProductKeysIfAny, bool fullProducts, int limit, int offset)
        {
            // We need to add the limit and offset since the string builder doesn't support LIMIT and OFFSET parameters
            string productSQL = DataHelper.GetProductListQuery(productTypes, categoryGroupsIfAny, productSectionKey, sorterIDs, selectedItineraryProductKeysIfAny, fullProducts);
            productSQL += string.Format("LIMIT {0} OFFSET {1}", limit, offset);
            return GetProducts(productSQL, fullProducts);
        }


        private IEnumerable<Product> GetProducts(string SqlQuery, bool fullProducts)
        {
            if (string.IsNullOrWhiteSpace(SqlQuery))
                throw new ArgumentException("SqlQuery must not be null, empty, or whitespace.");

            // Prepare the dictionary converter and execute the SQL statement
            SQLiteHelper db = new SQLiteHelper(_databaseFileName);
            IEnumerable<SqliteDataReader> list = db.Open(SqlQuery);

            // Initialise the dictionary to be used to process the joined results
            Dictionary<int, Product> products = new Dictionary<int, Product>();

            // Iterate through the results
            foreach (SqliteDataReader datarow in list)
            {
                int LocalProductKey = datarow.GetValueWithDefault<int>(DBField.LocalProductKey, 0);
                int DMSProductKey = datarow.GetValueWithDefault<int>(DBField.DMSProductKey, 0);
                int listingLevel = datarow.GetValueWithDefault<int>(DBField.ListingLevel, 0);
                bool ProductOpeningOpen = datarow.GetValueWithDefault<bool>(DBField.ProductOpeningOpen, false);
                int OpenFrom = datarow.GetValueWithDefault<int>(DBField.OpenFrom, 0);
                int OpenTo = datarow.GetValueWithDefault<int>(DBField.OpenTo, 0);
                int OpeningKey = datarow.GetValueWithDefault<int>(DBField.OpeningKey, 0);

                // Check to see whether this product has already been read off the database
                if (products.ContainsKey(LocalProductKey))
                {
                    // We've already dealt with this product, just add the new opening details
                    if (fullProducts)
                        products[LocalProductKey].Openings.Add(new ProductOpening(ProductOpeningOpen, OpenFrom, OpenTo, GetOpeningTimes(OpeningKey)));
                    else
                        products[LocalProductKey].Openings.Add(new ProductOpening(ProductOpeningOpen, OpenFrom, OpenTo));

                }
                else
                {
                    // This is a new product, so we start creating it here

                    // Get the multiple-entry values
                    int ProductType = datarow.GetValueWithDefault<int>(DBField.ProductType, 0);
                    string ProductName = datarow.GetValueWithDefault<string>(DBField.ProductName, string.Empty);
                    string Address1 = datarow.GetValueWithDefault<string>(DBField.Address1, string.Empty);
                    string PlaceName = datarow.GetValueWithDefault<string>(DBField.PlaceName, string.Empty);
                    string PrimaryCategory = datarow.GetValueWithDefault<string>(DBField.PrimaryCategory, string.Empty);
                    string SecondaryCategories = datarow.GetValueWithDefault<string>(DBField.SecondaryCategories, string.Empty);
                    int StarRating = datarow.GetValueWithDefault<int>(DBField.StarRating, 0);
                    double Latitude = datarow.GetValueWithDefault<double>(DBField.Latitude, 0.0);
                    double Longitude = datarow.GetValueWithDefault<double>(DBField.Longitude, 0.0);
                    bool UserItinerary = datarow.GetValueWithDefault<bool>(DBField.InUserItinerary, false);

                    // Create the List object for the product
                    List<ProductOpening> ProductOpenings = new List<ProductOpening>();

                    if (OpenFrom != 0 && OpenTo != 0)
                        ProductOpenings.Add(new ProductOpening(ProductOpeningOpen, OpenFrom, OpenTo));

                    // Add the new product to the dictionary                
                    Product product = new Product(new Stub(LocalProductKey, DMSProductKey, ProductType, ProductName, Address1, PlaceName, PrimaryCategory, SecondaryCategories, StarRating, Latitude, Longitude, ProductOpenings, UserItinerary, listingLevel));

                    // If a full product is required, fill out the additional details
                    if (fullProducts)
                    {
                        string Email = datarow.GetValueWithDefault<string>(DBField.Email, string.Empty);
                        string Website = datarow.GetValueWithDefault<string>(DBField.Website, string.Empty);
                        string Images = datarow.GetValueWithDefault<string>(DBField.Images, string.Empty);
                        string Description = datarow.GetValueWithDefault<string>(DBField.Description, string.Empty);
                        string Address2 = datarow.GetValueWithDefault<string>(DBField.Address2, string.Empty);
                        string Address3 = datarow.GetValueWithDefault<string>(DBField.Address3, string.Empty);
                        string Address4 = datarow.GetValueWithDefault<string>(DBField.Address4, string.Empty);
                        string Address5 = datarow.GetValueWithDefault<string>(DBField.Address5, string.Empty);
                        string Postcode = datarow.GetValueWithDefault<string>(DBField.Postcode, string.Empty);
                        string Telephone = datarow.GetValueWithDefault<string>(DBField.Telephone, string.Empty);

                        product.Email = Email;
                        product.Website = Website;
                        product.Images = string.IsNullOrWhiteSpace(Images) ? new string[] { } : Images.Split(new char[] { ',' });
                        product.Description = Description;
                        product.Address2 = Address2;
                        product.Address3 = Address3;
                        product.Address4 = Address4;
                        product.Address5 = Address5;
                        product.Postcode = Postcode;
                        product.Phone = Telephone;

                        // We need to add the opening times due to the ProductOpening constructor not supporting subquery-imported DailyOpeningsData
                        if (product.Openings.Any())
                            product.Openings[0] = new ProductOpening(ProductOpeningOpen, OpenFrom, OpenTo, GetOpeningTimes(OpeningKey));

                        // Fill out the offers and units
                        product.Offers = GetOffersForProduct(DMSProductKey);
                        product.Units = GetProductUnits(LocalProductKey);
                    }

                    // Add the product to the dictionary
                    products.Add(LocalProductKey, product);
                }
            }
            
            // Return the products -- with their openings parsed -- as a value list
            return products.Select(x => x.Value).ToList();
        }


        public IEnumerable<MappingStub> GetMappingStubs(int[] productTypes, int[] categoryGroupsIfAny, int productSectionKey)
        {
            // Prepare the dictionary converter and execute the SQL statement
            string productSQL = DataHelper.GetProductListMapQuery(productTypes, categoryGroupsIfAny, productSectionKey);
            SQLiteHelper db = new SQLiteHelper(_databaseFileName);
            IEnumerable<SqliteDataReader> list = db.Open(productSQL);

            // Return the products
            return list.Select(r => new MappingStub(
                r.GetValueWithDefault<int>(DBField.DMSProductKey, 0),
                r.GetValueWithDefault<string>(DBField.ProductName, string.Empty),
                r.GetValueWithDefault<string>(DBField.PrimaryCategory, string.Empty),
                r.GetValueWithDefault<double>(DBField.Latitude, 0.0),
                r.GetValueWithDefault<double>(DBField.Longitude, 0.0),
                r.GetValueWithDefault<bool>(DBField.InUserItinerary, false)
            ));
        }


        private ProductUnit[] GetProductUnits(int productKey)
        {
            // Prepare a list of the fields that are needed
            DBField[] fields = new DBField[] {
                DBField.UnitName, DBField.UnitQuidePrice,
            };

            // Prepare the SQL statement
            string unitProductSQL = "SELECT ";

            int i;
            for (i = 0; i < fields.Length; i++)
            {
                unitProductSQL += fields[i].GetStringValue() + " " + fields[i].GetAlias();
                unitProductSQL += i < fields.Length - 1 ? ", " : " ";
            }

            unitProductSQL += "FROM ZUNIT u ";
            unitProductSQL += string.Format("WHERE {0} = {1} ",
                DBField.UnitProductForeignKey.GetStringValue(), productKey);

            unitProductSQL += "ORDER BY " + DBField.UnitQuidePrice.GetAlias() + " ASC";

            // Execute it and add the values
            SQLiteHelper db = new SQLiteHelper(_databaseFileName);
            IEnumerable<SqliteDataReader> list = db.Open(unitProductSQL);

            List<ProductUnit> units = new List<ProductUnit>();

            foreach (SqliteDataReader datarow in list)
            {
                // Get the multiple-entry values
                string name = datarow.GetValueWithDefault<string>(DBField.UnitName, string.Empty);
                decimal price = datarow.GetValueWithDefault<decimal>(DBField.UnitQuidePrice, 0);

                // Add the new unit to the list
                units.Add(new ProductUnit(name, price));
            }

            return units.ToArray();
        }


        private DailyOpening[] GetOpeningTimes(int openingKey)
        {
            // Prepare a list of the fields that are needed
            DBField[] fields = new DBField[] {
                DBField.DailyOpeningOpen, DBField.DailyOpeningDay, DBField.DailyOpeningFromTime, DBField.DailyOpeningToTime,
            };

            // Prepare the SQL statement
            string openingTimesSql = "SELECT ";

            int i;
            for (i = 0; i < fields.Length; i++)
            {
                openingTimesSql += fields[i].GetStringValue() + " " + fields[i].GetAlias();
                openingTimesSql += i < fields.Length - 1 ? ", " : " ";
            }

            openingTimesSql += "FROM ZDAILYOPENING do ";
            openingTimesSql += string.Format("WHERE {0} = {1} ",
                DBField.DailyOpeningForeignKey.GetStringValue(), openingKey);

            openingTimesSql += "ORDER BY " + DBField.DailyOpeningDay.GetStringValue() + " ASC";

            // Execute it and add the values
            SQLiteHelper db = new SQLiteHelper(_databaseFileName);
            IEnumerable<SqliteDataReader> list = db.Open(openingTimesSql);

            List<DailyOpening> openings = new List<DailyOpening>();

            foreach (SqliteDataReader datarow in list)
            {
                // Get the multiple-entry values
                bool Open = datarow.GetValueWithDefault<bool>(DBField.DailyOpeningOpen, false);
                int Day = datarow.GetValueWithDefault<int>(DBField.DailyOpeningDay, 0);
                int FromTime = datarow.GetValueWithDefault<int>(DBField.DailyOpeningFromTime, 0);
                int ToTime = datarow.GetValueWithDefault<int>(DBField.DailyOpeningToTime, 0);

                // Add the new opening time to the list
                openings.Add(new DailyOpening(Open, Day, FromTime, ToTime));
            }

            return openings.ToArray();
        }


        public IEnumerable<Offer> GetOffers()
        {
            return GetOffers(null);
        }


        public Offer GetOffer(int offerKey)
        {
            Offer[] offer = GetOffers(new int[] { offerKey });

            if (offer.Length == 0)
                throw new ArgumentException("Invalid offerKey: " + offerKey);

            return offer[0];
        }

        #region Offers


        /// <summary>
        /// Gets an array of offers, or pass in the offer keys to filter specific offers
        /// </summary>
        private Offer[] GetOffers(IEnumerable<int> offerKeysIfFilteringByOfferKey)
        {
            int[] offerKeyCriteria;
            // SQLite -- and Android -- don't allow empty criteria sets to be passed. If NULL was passed then assume that we're loading all offers
            if (offerKeysIfFilteringByOfferKey == null)
                offerKeyCriteria = null;
            else
            {
                offerKeyCriteria = offerKeysIfFilteringByOfferKey.ToArray();

                // Don't allow the calling method to pass in an empty collection though
                if (!offerKeyCriteria.Any())
                    throw new ArgumentException("If offerKeysIfFilteringByOfferKey is non-null then it may not be an empty set");
            }

            // Prepare a list of the fields that are needed
            DBField[] fields = new DBField[] {
                DBField.OfferOfferKey, DBField.OfferName,
                 DBField.OfferImage, DBField.OfferDescription, DBField.OfferTerms,
                DBField.OfferValidFrom, DBField.OfferValidTo};

            // Prepare the SQL statement
            string offerSql = "SELECT DISTINCT ";

            int i;
            for (i = 0; i < fields.Length; i++)
            {
                offerSql += fields[i].GetStringValue() + " " + fields[i].GetAlias();
                offerSql += i < fields.Length - 1 ? ", " : " ";
            }

            offerSql += "FROM OFFERS o ";

            offerSql += "INNER JOIN OfferProducts op ON op.OfferKey = o.OfferKey ";
            offerSql += "WHERE ((op.ValidFrom is Null) Or (op.ValidFrom <= date('now'))) ";
            offerSql += "AND ((op.ValidTo is Null) Or (op.ValidTo >= date('now'))) ";

            if (offerKeyCriteria != null)
                offerSql += "AND " + DBField.OfferOfferKey.GetStringValue() + " IN (" + string.Join(", ", offerKeyCriteria) + ") ";

            offerSql += "ORDER BY " + DBField.OfferOfferKey.GetAlias() + " ASC";


            // Execute it and add the values
            SQLiteHelper db = new SQLiteHelper(_databaseFileName);
            IEnumerable<SqliteDataReader> list = db.Open(offerSql);

            List<Offer> offers = new List<Offer>();

            foreach (SqliteDataReader datarow in list)
            {
                // Get the multiple-entry values
                int Key = datarow.GetValueWithDefault<int>(DBField.OfferOfferKey, 0);
                string Name = datarow.GetValueWithDefault<string>(DBField.OfferName, "");
                string OfferImage = datarow.GetValueWithDefault<string>(DBField.OfferImage, "");
                string Description = datarow.GetValueWithDefault<string>(DBField.OfferDescription, "");
                string Terms = datarow.GetValueWithDefault<string>(DBField.OfferTerms, "");

                DateTime? offerFrom = datarow.GetValueWithDefault<DateTime?>(DBField.OfferValidFrom);
                DateTime? offerTo = datarow.GetValueWithDefault<DateTime?>(DBField.OfferValidTo);

                // Add the new offer to the list
                offers.Add(new Offer(Key, Name, OfferImage, Description, Terms, offerFrom, offerTo));
            }

            return offers.ToArray();
        }


        public OfferProduct GetOfferProduct(int offerProductKey)
        {
            OfferProduct[] offer = GetOfferProducts(null, offerProductKey, null);

            if (offer.Length == 0)
                throw new ArgumentException("Invalid offerKey: " + offerProductKey);

            return offer[0];
        }


        public IEnumerable<OfferProduct> GetOfferProducts(int offerKey)
        {
            return GetOfferProducts(offerKey, null, null);
        }


        public IEnumerable<OfferProduct> GetOfferProducts(int offerKey, int productKey)
        {
            return GetOfferProducts(offerKey, null, productKey);
        }


        /// <summary>
        /// Gets offer products based on the following prerequisites:
        /// <br />- <paramref name="offerKeyIfSingleOfferRequired"/>: Specific offer known (non-null)
        /// <br />- <paramref name="offerProductKeyIfSingleOfferProductRequired"/>: Specific offer-product known (non-null)
        /// <br />- <paramref name="productKeyIfSingleProductRequired"/>: Specific product known (non-null)
        /// <br />- none of the above: Load all offers for all products
        /// </summary>
        private OfferProduct[] GetOfferProducts(int? offerKeyIfSingleOfferRequired = null, int? offerProductKeyIfSingleOfferProductRequired = null, int? productKeyIfSingleProductRequired = null)
        {
            // Prepare a list of the preliminary fields that are needed; they will be joined with products and offers later
            DBField[] fields = new DBField[] {
                DBField.OfferProductOfferKey, DBField.OfferProductProductKey, DBField.OfferProductOfferProductKey,
                DBField.OfferProductDescriptionOverride, 
                DBField.OfferProductValidFrom, DBField.OfferProductValidTo};

            // Prepare the SQL statement
            string offerProductsSql = "SELECT ";

            int i;
            for (i = 0; i < fields.Length; i++)
            {
                offerProductsSql += fields[i].GetStringValue() + " " + fields[i].GetAlias();
                offerProductsSql += i < fields.Length - 1 ? ", " : " ";
            }

            offerProductsSql += "FROM OFFERPRODUCTS op ";

            offerProductsSql += "WHERE ((ValidFrom is Null) Or (ValidFrom <= date('now'))) ";
            offerProductsSql += "AND ((ValidTo is Null) Or (ValidTo >= date('now'))) ";

            if (offerKeyIfSingleOfferRequired != null)
                offerProductsSql += string.Format("AND {0} = {1} ", DBField.OfferProductOfferKey.GetStringValue(), offerKeyIfSingleOfferRequired);
            if (offerProductKeyIfSingleOfferProductRequired != null)
                offerProductsSql += string.Format("AND {0} = {1} ", DBField.OfferProductOfferProductKey.GetStringValue(), offerProductKeyIfSingleOfferProductRequired);
            if (productKeyIfSingleProductRequired != null)
                offerProductsSql += string.Format("AND {0} = {1} ", DBField.OfferProductProductKey.GetStringValue(), productKeyIfSingleProductRequired);


            offerProductsSql += "ORDER BY " + DBField.OfferProductSortOrder.GetAlias() + " ASC";


            // Execute it and add the values
            SQLiteHelper db = new SQLiteHelper(_databaseFileName);
            var offerProductEntries =
            db.Open(offerProductsSql)
            .Select(datarow => new
                {
                    OfferKey = datarow.GetValueWithDefault<int>(DBField.OfferProductOfferKey, 0),
                    ProductKey = datarow.GetValueWithDefault<int>(DBField.OfferProductProductKey, 0),
                    OfferProductKey = datarow.GetValueWithDefault<int>(DBField.OfferProductOfferProductKey, 0),
                    DescriptionOverride = datarow.GetValueWithDefault<string>(DBField.OfferProductDescriptionOverride, ""),
                    ValidFrom = datarow.GetValueWithDefault<DateTime?>(DBField.OfferValidFrom),
                    ValidTo = datarow.GetValueWithDefault<DateTime?>(DBField.OfferValidTo)
                })
            .ToArray();

            // Load all the preliminary products as a convenience (only the hashsets of them will be used later)
            if (!offerProductEntries.Any())
                return new OfferProduct[] { };

            Offer[] preliminaryOffers = GetOffers(offerProductEntries.Select(op => op.OfferKey));

            List<OfferProduct> preliminaryProducts = new List<OfferProduct>();

            foreach (var entry in offerProductEntries)
            {
                Offer offer = preliminaryOffers.FirstOrDefault(o => o.Key == entry.OfferKey);

                if (offer != null)
                    preliminaryProducts.Add(new OfferProduct(entry.OfferProductKey, offer, new OfferProductProductSummary(entry.ProductKey, 1, "TEMP", "TEMP", "TEMP", 1, 0), new string[] { }, entry.DescriptionOverride, entry.ValidFrom, entry.ValidTo));
            }

            // If there are no remaining offers then we're done
            if (!preliminaryProducts.Any())
                return new OfferProduct[] { };

            // Prepare the SQL statement to check which products are listed
            string productSql =
                @"
				SELECT
					zKey AS DMSProductKey,
					p.zProductType AS ProductType,
					zProductName AS ProductName,
					zPrimaryCategory AS ProductCategory,
					zPictures AS ProductImages,
					p.zListingLevel AS ListingLevel,
					zStarRating AS ProductStarRating
				FROM zProduct p
				WHERE zKey IN (
					SELECT ProductKey
					FROM OfferProducts
					WHERE ((ValidFrom is Null) Or (ValidFrom <= date('now')))
					AND ((ValidTo is Null) Or (ValidTo >= date('now')))
				)
				AND (
					(p.zProductType <> 2) OR
					EXISTS (
						SELECT po.zProduct
						FROM zOpening po
						WHERE po.ZPRODUCT = p.Z_PK
						AND po.ZFROMDATE >= strftime('%s', date('now')) - strftime('%s', '2001-01-01')
					)
				)";

            // Execute it and add the values
            Dictionary<int, OfferProductProductSummary> products = new Dictionary<int, OfferProductProductSummary>();

            foreach (SqliteDataReader datarow in db.Open(productSql))
            {
                int loadedProductKey = datarow.GetValueWithDefault<int>(DBField.DMSProductKey, 0);

                products[loadedProductKey] = new OfferProductProductSummary(
                    loadedProductKey,
                    datarow.GetValueWithDefault<int>(DBField.ProductType, 0),
                    datarow.GetValueWithDefault<string>(DBField.ProductName, ""),
                    datarow.GetValueWithDefault<string>(DBField.PrimaryCategory, ""),
                    datarow.GetValueWithDefault<string>(DBField.Images, "").Trim().Split(new char[] { ',' })[0].Trim(),
                    datarow.GetValueWithDefault<int>(DBField.ListingLevel, 0),
                    datarow.GetValueWithDefault<int>(DBField.StarRating, 0)
                );
            }

            // Now join everything together and loop through all known offer-products adding informtion as we go
            if (!products.Any())
                return new OfferProduct[] { };


            return
                preliminaryProducts
                    .Select(op =>
                    {
                        if (!products.ContainsKey(op.Product.DMSProductKey))
                            return null;

                        return new OfferProduct(
                            op.OfferProductKey,
                            op.Offer,
                            products[op.Product.DMSProductKey],
                            op.ProductOfferImages,
                            op.ProductOfferDescription,
                            op.ValidFrom,
                            op.ValidTo);
                    })
                    .Where(op => op != null)
                    .ToArray();


        }

        private OfferProduct[] GetOffersForProduct(int productKey)
        {
            return GetOfferProducts(null, null, productKey);
        }


        #endregion
    }
}
