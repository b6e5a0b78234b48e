/*
 * Builds a SQL sort fragment on the star rating field, in the direction given at construction.
 */
namespace BelleRio.Mobile.Shared
{
    public class GradingSorter : ISorter
    {
        SortDirection _direction;

        public GradingSorter(SortDirection direction)
        {
            _direction = direction;
        }
        
        public string GetSQL()
        {
            return string.Format("{0} {1}", DBField.StarRating.GetStringValue(), _direction.GetStringValue());
        }
    }
}
