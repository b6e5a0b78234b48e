/*
 * Orders products by listing level, emitting "ZLISTINGLEVEL" followed by the direction's string
 * value.
 */
namespace BelleRio.Mobile.Shared
{
    public class ListingLevelSorter : ISorter
    {
        SortDirection _direction;

        public ListingLevelSorter(SortDirection direction)
        {
            _direction = direction;
        }

        public string GetSQL()
        {
            return string.Format("ZLISTINGLEVEL {0}", _direction.GetStringValue());
        }
    }
}
