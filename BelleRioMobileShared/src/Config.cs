/*
 * Holds the app configuration: global settings, screen sections, product filters with their
 * options, and product types. XMLConfigLoader fills a Config by XML deserialisation. FilterHelper
 * reads the filter options' Default, Group and DeselectsAllOthers values to decide which options
 * stay selected for each section.
 */
using System.Collections.Generic;

namespace BelleRio.Mobile.Shared
{
    public class Config
    {
        /// <summary>
        /// The lists are created up front so that iterating them or calling GetSectionByID works
        /// even when the loaded XML has no matching elements.
        /// </summary>
        public Config()
        {
            Settings = new AppSettings();
            Sections = new List<Section>();
            Filters = new List<ProductFilter>();
            ProductTypes = new List<ProductType>();
        }

        public AppSettings Settings;
        public List<Section> Sections;
        public List<ProductFilter> Filters;
        public List<ProductType> ProductTypes;

        /// <summary>
        /// Scans the sections in order and returns the first whose ID matches exactly; the
        /// comparison is ordinal and case-sensitive. Returns null when no section matches.
        /// </summary>
        public Section GetSectionByID(string ID)
        {
            foreach (var section in Sections)
            {
                if(section.ID == ID)
                {
                    return section;
                }
            }
            return null;
        }
    }

    public class AppSettings
    {
        private const string OtaUpdateRoot = "https://overtheairupdates.example/";
        private string _otaupdatePath;

        public string AppTitle;
        public string DataChannel;
        public string DatabaseFileName;
        public double MapDefaultLat;
        public double MapDefaultLon;
        public double MapDefaultZoom;
        public int MapMaxZoom;
        public string GoogleMapsAPIKey;
        public string BingMapsAPIKey;
        public bool HideLocations;
        public bool TownAsLocation;
        public bool ShowAddressAsEventVenue;
        public bool SkipGradingSort;
        public int OpeningFilterNumDays;
        public string ImageURLPrefix;
        public string ImageDirectory;
        public int HiResImageThreshold;
        public string ProvStatsHost;
        public string ProvStatsChanneliPhone;
        public string ProvStatsChannelAndroid;
        public bool EnableListingLevelDifferentiation;
        public bool EnableItineraryFirstProductDifferentiation;
        public string IntroTextColourOverride;
        public string OtaUpdateFailedMessage;

        /// <summary>
        /// The setter stores only the relative part, and the getter always puts the fixed root in
        /// front of it. For example, setting "app/v2" makes the getter return the root followed by
        /// "app/v2". If nothing was set, the getter returns just the root, because string.Format
        /// writes a null argument as empty.
        /// </summary>
        public string OtaUpdatePath
        {
            get { return string.Format("{0}{1}", OtaUpdateRoot, _otaupdatePath); }
            set { _otaupdatePath = value; }
        }

    }

    public class Section
    {
        public string ID;
        public string ScreenLoader;
        public int[] ProductTypes;
        public int[] CategoryGroupsIfAny;
        public string Title;
        public string Image;
        public string Colour;
        public string FilterButtonText;
        public string[] Sorters;
        public string Intro;
        public string Help;
        public string EmptyText;
    }

    public class ProductType
    {
        public ProductType()
        {
            Filters = new List<string>();
        }

        public string ID;
        public int Key;
        public List<string> Filters;
    }

    public class ProductFilter
    {
        public ProductFilter()
        {
        }

        public string Name;
        public string ID;
        /// <summary>
        /// Options and ExcludeFrom are created inline, which is why the constructor is empty.
        /// </summary>
        public List<Option> Options = new List<Option>();
        /// <summary>
        /// FilterHelper.ApplyDefaultFilters treats any non-null Group as single-choice. When such a
        /// filter's option is added, the earlier selection for that filter is replaced.
        /// </summary>
        public string Group;
        public string Lookup;
        public string Special;
        public bool SpecialPopulated;
        public List<string> ExcludeFrom = new List<string>();
    }

    public class Option
    {
        public string ID;
        public string Name;
        public string Value;
        /// <summary>
        /// For each filter, FilterHelper.ApplyDefaultFilters applies only the first option that has
        /// Default set, and keeps it as the option to fall back to.
        /// </summary>
        public bool Default;
        /// <summary>
        /// When an option with this flag is added, FilterHelper clears the filter's other
        /// selections. Adding any other option then removes the flagged one again.
        /// </summary>
        public bool DeselectsAllOthers;
        public bool Protected;
    }
}
