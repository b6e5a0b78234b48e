/*
 * Declares a single parameterless LoadScreen call for implementations to define.
 */
namespace BelleRio.Mobile.Shared
{
    public interface IScreenLoader
    {
        void LoadScreen ();
    }
}
