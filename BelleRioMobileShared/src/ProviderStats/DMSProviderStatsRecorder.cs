using System;
using System.IO;
using System.Net;

using BelleRio.Mobile.Shared;

namespace BelleRio.Mobile.Shared.ProviderStats
{
	public class DMSProviderStatsRecorder : IRecordProviderStats
	{
		private readonly Uri _statsHost;

		private readonly string _channelID; 

        public DMSProviderStatsRecorder(Uri statsHost, string channelID)
		{
		    if (statsHost == null)
		    {
		        throw new ArgumentNullException("statsHost");
		    }
            if (string.IsNullOrWhiteSpace(channelID))
            {
                throw new ArgumentException("channelID must not be null, empty, or whitespace");
            }
            
		    _statsHost = statsHost;
            _channelID = channelID;
		}

		/// <summary>
		/// Record the increment of the given provider stat for the specified product.
		/// </summary>
		public bool RecordSingleProviderStat(int productKey, ProviderStatType statType)
		{
            if (!Enum.IsDefined(typeof(ProviderStatType), statType))
            {
                throw new ArgumentOutOfRangeException("statType");
            }

		    string statsRequestURI = string.Format("{0}?p={1}&pr={2}&c={3}",
										_statsHost.AbsoluteUri, 
                                        productKey, 
										statType.GetStringValue(),
										_channelID);

		    try
            {
                string result = "Error";

                // Create request.
                var statsRequest = (HttpWebRequest)HttpWebRequest.Create(statsRequestURI);

                // Get stat response.
                statsRequest.BeginGetResponse(ar =>
                    {
                        try
                        {
                            using (var response = statsRequest.EndGetResponse(ar) as HttpWebResponse)
                            {
                                result = new StreamReader(response.GetResponseStream()).ReadToEnd();
                            }
                        }
                        catch
                        {
                            //If while recording stat their is any issue
                            //just ignore it, and don't trace it
                        }

                    }, null);
                
                // If an OK response is returned then the stat was recorded.
                return result == "OK";
            }
            catch(Exception) {
                return false;
            }
		}
	}
}
