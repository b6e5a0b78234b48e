using System.Collections.Generic;

namespace BelleRio.Mobile.Shared
{
    /// <summary>
    /// Protocol for retrieving suggested itineraries, from the underlying data.
    /// </summary>
    public interface IRetrieveSuggestedItineraries
    {
        /// <summary>
        /// Returns a list of the Itineraries, which are just arrays of integers containing the provider ids.
        /// Each itinerary is further indexed with a string identifier for the itinerary.
        /// </summary>
        /// <returns>The suggested itineraries.</returns>
        Dictionary<string, int[]> GetSuggestedItineraries ();

    }
}
