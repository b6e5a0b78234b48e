// Compatibility with the C# version Xamarin uses for android builds
#pragma warning disable 3008
#pragma warning disable 3009

namespace BelleRio.Mobile.Shared
{
    public class ItineraryCriterion : ISQLCriterion
    {
        public string GetJoins()
        {
            // ItineraryProductForeignKey is only used for ItineraryCriterion
            // It doesn't correspond to a database column and is only used for joins
            return string.Format(
                "INNER JOIN useritineraries i ON {0} = {1} ",
                DBField.ItineraryProductForeignKey.GetStringValue(), DBField.DMSProductKey.GetStringValue());
        }

        public string GetSQL()
        {
            return "";
        }

    }
}
