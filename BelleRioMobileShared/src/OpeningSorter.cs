/*
 * Orders products by the opening start column ZFROMDATE in the given direction.
 */
namespace BelleRio.Mobile.Shared
{
    public class OpeningSorter : ISorter
    {
        SortDirection _direction;

        public OpeningSorter(SortDirection direction)
        {
            _direction = direction;
        }

        public string GetSQL()
        {
            return string.Format("ZFROMDATE {0}", _direction.GetStringValue());
        }
    }
}
