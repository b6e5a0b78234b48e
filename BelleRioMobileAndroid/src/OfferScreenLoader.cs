/*
 * Opens the offer screen that fits the number of offers in the local SQLite database. Exactly one
 * offer goes straight to OfferDetail with that offer's key; zero or several offers open OfferList
 * for the "OFFERS" section.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using BelleRio.Mobile.Shared;

namespace BelleRio.Mobile.Android
{
    public class OfferScreenLoader : IScreenLoader
    {
        private readonly Activity _context;

        public OfferScreenLoader(Activity context)
        {
            if (context == null) { throw new ArgumentNullException("context"); }
            _context = context;
        }

        public void LoadScreen()
        {
            var offers = new SQLiteProductRetriever(new AppConfig().GetSystemDatabasePath()).GetOffers().ToList();

            if (offers.Count == 1)
            {
                var intent = new Intent(_context, typeof(OfferDetail));
                intent.AddFlags(ActivityFlags.NewTask);
                intent.PutExtra("offerKey", offers[0].Key);
                _context.StartActivity(intent);
            }
            else
            {
                // FindIndex returns -1 when no section has the ID "OFFERS".
                var section = AppConfig.Sections.FindIndex(s => s.ID == "OFFERS");
                var intent = new Intent(_context, typeof(OfferList));
                intent.AddFlags(ActivityFlags.NewTask);
                intent.PutExtra("sectionid", section);
                _context.StartActivity(intent);
            }
        }
    }
}
