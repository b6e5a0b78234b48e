/*
 * Loads string resources once from an XML file at a relative path into a static dictionary, the
 * first time the class is used. Every element nested under a resources element becomes an entry
 * keyed by its name attribute. Both Get overloads and IsDefined read that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BelleRio.Mobile.Shared
{
    public class LanguageResources
    {
        private static Dictionary<string, string> _resources = new Dictionary<string, string>();

        static LanguageResources()
        {
            // If loading throws, the static constructor fails, and each later use of the type
            // throws TypeInitializationException.
            deserialiseValuesFromXml();
        }

        public static string Get(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key must not be null, empty, or whitespace");
            }

            if (!_resources.ContainsKey(key))
            {
                throw new KeyNotFoundException("key not present in resources dictionary - " + key);
            }

            return _resources[key];
        }

        public static string Get(string key, string defaultValue)
        {
            if (string.IsNullOrEmpty(defaultValue))
            {
                throw new ArgumentException("defaultValue must not be null or empty");
            }

            // Blank stored values count as undefined, so in that case defaultValue is returned.
            return IsDefined(key) ? Get(key) : defaultValue;
        }

        public static bool IsDefined(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key must not be null, empty, or whitespace");
            }

            // The key must be present and its value must be non-blank.
            return _resources.ContainsKey(key) && !string.IsNullOrWhiteSpace(_resources[key]);
        }

        private static void deserialiseValuesFromXml()
        {
            var stringResourcesFilePath = System.IO.Path.Combine("LanguageResources/en", "Strings.xml");

            try
            {
                // ToDictionary throws on a duplicate name attribute, and an element without a name
                // attribute causes a NullReferenceException. Either one fails the load.
                _resources = XDocument.Load(stringResourcesFilePath)
                    .Descendants("resources")
                    .Descendants()
                    .ToDictionary(
                        e => e.Attribute("name").Value,
                        e => e.Value);
            }
            catch (Exception)
            {
                Console.WriteLine("There was an error loading the language resource file.");
                // The bare throw rethrows the exception with its original stack trace after
                // logging.
                throw;
            }
        }
    }
}
