/*
 * Declares a single parameterless Copy operation for implementations to define.
 */
namespace BelleRio.Mobile.Shared
{
    public interface ICopyAFile
    {
        void Copy ();
    }
}
