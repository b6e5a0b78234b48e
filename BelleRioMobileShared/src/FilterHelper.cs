using System.Collections.Generic;
using System.Linq;

namespace BelleRio.Mobile.Shared
{
    public class FilterHelper
    {
        /// <summary>
        /// Constructs a two-level nested dictionary of filter options
        /// First key is the appropriate filter
        /// Second key is the filter option, value is a Filter Object containing all of the data needed to 
        /// create a query
        /// This will typically get called at app start-up when we have loaded all of the filters, and populated dictionaries with default filter options
        /// Only one of these lists is likely to be populated for now, but we may have filters based on alt product criteria
        /// (a bit like the events one we currently have somewhat hardcoded)
        /// </summary>
        static Dictionary<int, Dictionary<string, List<Option>>> _appliedFilters = new Dictionary<int, Dictionary<string, List<Option>>>();
        static Dictionary<int, Dictionary<string, Option>> _defaultOptions = new Dictionary<int, Dictionary<string, Option>>();
        static List<int> _defaultsApplied = new List<int>(); 

        public static Dictionary<string, List<Option>> GetAppliedFilterOptions(int productSectionKey)
        {
            if (_appliedFilters.ContainsKey(productSectionKey))
            {
                return _appliedFilters[productSectionKey];
            }
            else
            {
                return new Dictionary<string, List<Option>>(); //could quite conceivably not have any filters applied on initial load?
            }
        }

        public static bool SectionUsesFilters(IFilterRetriever filterRetriever)
        {
            return filterRetriever.SectionUsesFilters();
        }

        public static void AddFilterOption(Option option, int productSectionKey, string filterTypeID, bool group)
        {
            if (option == null)
            {
                throw new System.ArgumentNullException("filter");
            }

            if (string.IsNullOrEmpty(filterTypeID))
            {
                throw new System.ArgumentException("filterTypeID must not be null or empty");
            }

            //first add key for this section if it doesn't exist
            if (!_appliedFilters.ContainsKey(productSectionKey))
            {
                _appliedFilters.Add(productSectionKey, new Dictionary<string, List<Option>>());
            }

            //add the appropriate key if it doesn't exist
            if (!_appliedFilters[productSectionKey].ContainsKey(filterTypeID))
            {
                _appliedFilters[productSectionKey].Add(filterTypeID, new List<Option>());
            }
            else if (group || option.DeselectsAllOthers)
            {
                //wipe previous selection where exists (dealing multi-select radiobutton options)
                _appliedFilters[productSectionKey][filterTypeID] = new List<Option>();
            }

            //add the option to the key specified
            if (!_appliedFilters[productSectionKey][filterTypeID].Contains(option))
            {
                _appliedFilters[productSectionKey][filterTypeID].Add(option);
            }

            // remove any other filters that aren't supposed to be applied with which there isn't a match
            if (!option.DeselectsAllOthers)
            {
                var deselectsAllOthers = _appliedFilters[productSectionKey][filterTypeID].FirstOrDefault(o => o.DeselectsAllOthers);
                if (deselectsAllOthers != null)
                {
                    RemoveFilterOption(deselectsAllOthers, productSectionKey, filterTypeID);
                }
            }
        }
        public static int TotalCount(int sectionkey)
        {
          return   GetAppliedFilterOptions(sectionkey).SelectMany(x => x.Value).Count();
        }

        public static void RemoveFilterOption(Option filterOption, int productSectionKey, string filterTypeID)
        {
            if (filterOption == null)
            {
                throw new System.ArgumentNullException("filterOption");
            }

            if (string.IsNullOrEmpty(filterTypeID))
            {
                throw new System.ArgumentException("filterTypeID must not be null or empty");
            }

            if (IsApplied(productSectionKey, filterTypeID, filterOption.ID))
            {
                var index = _appliedFilters[productSectionKey][filterTypeID].GetIndex(o => o.ID == filterOption.ID);
                _appliedFilters[productSectionKey][filterTypeID].RemoveAt(index);
            }

            //add the default for this group
            if (!_appliedFilters.ContainsKey(productSectionKey) || !_appliedFilters[productSectionKey].ContainsKey(filterTypeID) || !_appliedFilters[productSectionKey][filterTypeID].Any())
            {
                //add default
                if (_defaultOptions.ContainsKey(productSectionKey) && _defaultOptions[productSectionKey].ContainsKey(filterTypeID))
                {
                    var defaultOption = _defaultOptions[productSectionKey][filterTypeID];
                    AddFilterOption(defaultOption, productSectionKey, filterTypeID, false);
                }
            }
        }

        public static bool IsApplied(int productSectionKey, string filterTypeID, string filterOptionID)
        {
            if (string.IsNullOrEmpty(filterTypeID))
            {
                throw new System.ArgumentException("filterTypeID must not be null or empty");
            }

            if (string.IsNullOrEmpty(filterOptionID))
            {
                throw new System.ArgumentException("filterOptionID must not be null or empty");
            }

            if (!_appliedFilters.ContainsKey(productSectionKey))
            {
                return false;
            }

            if (!_appliedFilters[productSectionKey].ContainsKey(filterTypeID))
            {
                return false;
            }

            if (!_appliedFilters[productSectionKey][filterTypeID].Any(o => o.ID == filterOptionID))
            {
                return false;
            }
            return true;
        }

        public static List<ProductFilter> GetFilters(IFilterRetriever filterRetriever)
        {
            if (filterRetriever == null)
            {
                throw new System.ArgumentNullException("filterRetriever");
            }
            return filterRetriever.GetFilters();
        }

        public static void ApplyDefaultFilters(IFilterRetriever filterRetriever, int sectionKey)
        {
            if (_defaultsApplied.Contains(sectionKey))
            {
                return;
            }

            var filters = filterRetriever.GetFilters();
            foreach (var filter in filters)
            {
                foreach (var option in filter.Options)
                {
                    if (option.Default)
                    {
                        AddFilterOption(option, sectionKey, filter.ID, filter.Group != null);

                        //add to default options in case we need them
                        if (!_defaultOptions.ContainsKey(sectionKey))
                        {
                            _defaultOptions.Add(sectionKey, new Dictionary<string, Option>());
                        }
                        _defaultOptions[sectionKey].Add(filter.ID, option);

                        break;
                    }
                }
            }

            _defaultsApplied.Add(sectionKey);

        }

        public static string GetIdFromName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new System.ArgumentException("Null/blank name specified");
            }
            var ret = name.Replace(" ", string.Empty).ToUpper();
            if (ret == "")
            {
                throw new System.ArgumentException("This name has no content to extract into an id");
            }
            return ret;
        }
    }
}
