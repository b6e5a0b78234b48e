/*
 * Chooses the product filters that apply to one product section and fills in their options. The
 * section is fetched once in the constructor, while product types, filters, settings and the
 * database path come from the config retriever on each call. A filter applies when every matching
 * product type lists it and its ExcludeFrom omits the section's ID. GetFilters then fills query
 * options from the SQLite system database and adds generated options for DATES and ITIN special
 * filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BelleRio.Mobile.Shared
{
	/// <summary>
	/// Implementation of <see cref="IFilterRetriever" />
	/// </summary>
	public class FilterRetriever : IFilterRetriever
	{
		private readonly Section _productSection;
		private readonly IGetAppConfigInformation _configRetriever;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="productSectionKey">The key of the <see cref="Section" /> belonging to this section</param>
		/// <param name="configRetriever">An implementation of <see cref="IGetAppConfigInformation" /></param>
		public FilterRetriever(int productSectionKey, IGetAppConfigInformation configRetriever)
		{
			if (configRetriever == null)
				throw new ArgumentNullException("configRetriever");

			_configRetriever = configRetriever;
			// productSectionKey must index an existing section here, so a bad key fails at
			// construction rather than on later calls.
			_productSection = configRetriever.GetProductSections()[productSectionKey];
		}

		/// <summary>
		/// Retrieve true if the product section uses filters, false if it doesn't.
		/// </summary>
		public bool SectionUsesFilters()
		{
			var productTypes = _configRetriever.GetProductTypes().Where(pt => _productSection.ProductTypes.Contains(pt.Key));
			var productTypeFilters = productTypes.Select(f => f.Filters.ToList()).ToList();

			// Aggregate without a seed throws on an empty sequence, so with no matching product
			// types the result is simply false.
			if (productTypeFilters.Count > 0)
			{
				// Keeps only IDs listed by every product type, e.g. [1,2,3] and [2,3,4] give
				// [2,3]; with a single product type its list comes back unchanged.
				var commonFilters = productTypeFilters.Aggregate((previousList, nextList) => previousList.Intersect(nextList).ToList());
				var configFilters = _configRetriever.GetProductFilters();
				foreach (var filterID in commonFilters)
				{
					// A common ID absent from the config's Filters aborts the call. Because the
					// loop returns at the first usable filter, later IDs go unchecked here, while
					// GetFilters checks them all.
					if (!configFilters.Any(f => f.ID == filterID))
						throw new NotSupportedException("The filter ID " + filterID + " specified within the Product Types(" + string.Join(", ", _productSection.ProductTypes) + ") is not present in the Filters section of the config.xml");
					var filter = configFilters.First(f => f.ID == filterID);

					if (!filter.ExcludeFrom.Contains(_productSection.ID))
                    	return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Retrieves all the filters for this section
		/// </summary>
		public List<ProductFilter> GetFilters()
		{
			var returnedFilters = new List<ProductFilter>();

			var productTypes = _configRetriever.GetProductTypes().Where(pt => _productSection.ProductTypes.Contains(pt.Key));
			var productTypeFilters = productTypes.Select(p => p.Filters.ToList()).ToList();

			if (productTypeFilters.Count > 0)
			{
				var commonFilters = productTypeFilters.Aggregate((previousList, nextList) => previousList.Intersect(nextList).ToList());
				var configFilters = _configRetriever.GetProductFilters();
				foreach (var filterID in commonFilters)
				{
					if (!configFilters.Any(f => f.ID == filterID))
						throw new NotSupportedException("The filter ID " + filterID + " specified within the Product Types(" + string.Join(", ", _productSection.ProductTypes) + ") is not present in the Filters section of the config.xml");
					var filter = configFilters.First(f => f.ID == filterID);
					
					if (!filter.ExcludeFrom.Contains(_productSection.ID))
						returnedFilters.Add(filter);
				}
			}

			PerformFilterLookups(returnedFilters);
			PopulateSpecialFilters(returnedFilters);

			return returnedFilters;
		}

		private void PerformFilterLookups(List<ProductFilter> filters)
		{
			foreach (var f in filters)
			{
				if (!string.IsNullOrEmpty(f.Lookup))
				{
					var query = f.Lookup;
					var cgis = _productSection.CategoryGroupsIfAny;

					string cgEnabled;
					string cgs;

					if (cgis != null && cgis.Any())
					{
						cgEnabled = "1";
						cgs = string.Join(",", cgis);
					}
					else
					{
						cgEnabled = "0";
						cgs = "0";
					}

					// E.g. ProductTypes [3,7] with no category groups turns #PT# into "3,7" and
					// both other placeholders into "0"; category groups [5,9] give "1" and "5,9"
					// instead.
					query = query.Replace("#PT#", string.Join(",", _productSection.ProductTypes))
						.Replace("#CATFILTERENABLED#", cgEnabled)
						.Replace("#CG#", cgs);
					var sql = new SQLiteHelper(_configRetriever.GetSystemDatabasePath());
					var reader = sql.Open(query);

					// Drops earlier non-protected options so a repeated call replaces query rows
					// instead of stacking them; every row read must supply ID, Name and Value
					// columns.
					f.Options.RemoveAll(o => !o.Protected);

					foreach (var r in reader)
						f.Options.Add(new Option
						{
							ID = r["ID"].ToString(),
							Name = r["Name"].ToString(),
							Value = r["Value"].ToString()
						});
				}
			}
		}

		private void PopulateSpecialFilters(List<ProductFilter> filters)
		{
			// SpecialPopulated keeps DATES and ITIN options from being added again when the same
			// filter objects pass through a later call.
			foreach (var filter in filters.Where(f => !string.IsNullOrWhiteSpace(f.Special) && !f.SpecialPopulated))
			{
				switch (filter.Special)
				{
					case "DATES":
						var today = DateTime.Now;
						for (int i = 0; i < _configRetriever.GetSettings().OpeningFilterNumDays; i++)
						{
							var date = today.AddDays(i);
							// Seconds from the fixed local moment built here to the date, current
							// time of day included, as current-culture text; IDs run day0, day1
							// and so on.
							var datetotalseconds = (date - DateTime.SpecifyKind(new DateTime(2001, 1, 1, 0, 0, 0), DateTimeKind.Local)).TotalSeconds.ToString();

							filter.Options.Add(new Option
							{
								ID = "day" + i,
								Name = GetReadableDate(date),
								Value = datetotalseconds,
								Default = false
							});

						}
						break;
					case "ITIN":
						// MYITIN is added first and is the only option marked default here; each
						// itinerary follows with its ids joined by commas, e.g. [4,5] gives "4,5".
						filter.Options.Add(new Option
						{
							ID = "MYITIN",
							Name = "My Itinerary",
							Value = "Something",
							Default = true
						});

						var itin = new StaticSuggestedItinerariesRetriever(_configRetriever.GetSettings().DataChannel);
						var suggestedItineraries = itin.GetSuggestedItineraries();
						foreach (var itn in suggestedItineraries)
						{
							filter.Options.Add(new Option
							{
								ID = FilterHelper.GetIdFromName(itn.Key),
								Name = itn.Key,
								Value = string.Join(",", itn.Value)
							});
						}
						break;
					default:
						// Thrown before SpecialPopulated is set for this filter, while filters
						// handled earlier in the loop stay marked.
						throw new NotImplementedException("Special filter specified which has not been implemented - " + filter.Special);
				}

				filter.SpecialPopulated = true;
			}
		}

		private string GetReadableDate(DateTime date)
		{
			string output = "";
			int day = (int)date.DayOfWeek;
			DateTime now = DateTime.Now;
			if (date.Date == now.Date)
			{
				output = "Today";
			}
			else
			{
				if (date.Date == now.AddDays(1.0).Date)
				{
					output = "Tomorrow";
				}
				else
				{
					// With eight days the eighth option shows today's weekday name again, after
					// Today, Tomorrow and five other day names.
					output = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DayNames[day];
				}
			}
			return output;
		}
	}
}
