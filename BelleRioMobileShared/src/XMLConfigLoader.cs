/*
 * Deserialises a Config from an XML file once, in the constructor. GetOptions then returns that
 * same instance on every call.
 */
using BelleRio.Mobile.Shared;
using System.Xml.Serialization;
using System.Xml;

namespace BelleRio.Mobile.Shared
{
    public class XMLConfigLoader
    {
        public Config _options;

        public XMLConfigLoader(string configPath)
        {
            if (configPath == null)
            {
                throw new System.ArgumentNullException("configPath");
            }
            var serialiser = new XmlSerializer(typeof(Config));
            // The reader is closed after deserialising. Malformed XML makes the constructor throw.
            using (var reader = XmlReader.Create(configPath))
            {
                _options = (Config)serialiser.Deserialize(reader);
            }
        }

        public Config GetOptions()
        {
            return _options;
        }
    }
}
