/*
 * Opens the itinerary section using the index of the section with ID "ITIN", passed as the
 * "sectionid" extra. It starts ItineraryList when suggested itineraries exist and ProductListTabs
 * otherwise.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;

using BelleRio.Mobile.Shared;

namespace BelleRio.Mobile.Android
{
	public class ItineraryScreenLoader : IScreenLoader
	{
		
		private readonly Activity _context;
		
		public ItineraryScreenLoader(Activity context)
		{
			
			if (context == null) {
				throw new ArgumentNullException("context");
			}

			_context = context;
			
		}
		
		public void LoadScreen()
		{
			
			// FindIndex gives -1 when no section has this ID, and that -1 is then sent as the
			// extra.
			var itinSection = AppConfig.Sections.FindIndex(s => (s.ID == "ITIN"));
			
			var itins = new StaticSuggestedItinerariesRetriever(AppConfig.Settings.DataChannel).GetSuggestedItineraries();
				
			Intent intent;
			
			if (itins.Any()) {
				intent = new Intent(_context, typeof(ItineraryList));
			}
			else {
				intent = new Intent(_context, typeof(ProductListTabs));
			}
				
			intent.PutExtra("sectionid", itinSection);
			intent.AddFlags(ActivityFlags.NewTask);
			_context.StartActivity(intent);
			
		}
		
	}
}
