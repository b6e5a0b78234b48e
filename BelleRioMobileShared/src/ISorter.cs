namespace BelleRio.Mobile.Shared
{
    /// <summary>
    /// Interface used to declare sorters for providers.
    /// </summary>
    public interface ISorter
    {
        string GetSQL ();
    }
}
