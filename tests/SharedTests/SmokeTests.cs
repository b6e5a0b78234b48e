using System.IO;
using Xunit;

namespace BelleRio.Mobile.Shared.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void ItineraryAddAndRemove()
        {
            var path = Path.GetTempFileName();
            var db = new SQLiteHelper(path);
            db.ExecuteNonQuery("CREATE TABLE useritineraries (key INTEGER PRIMARY KEY, product_fkey INTEGER)");
            db.AddProductToItinerary(7);
            Assert.True(db.IsInItin(7));
            db.RemoveProductFromItinerary(7);
            Assert.False(db.IsInItin(7));
        }
    }
}
