namespace BelleRio.Mobile.Shared
{
    /// <summary>
    /// Reads and stores simple values that make up the app state.
    /// </summary>
    public interface IManageAppState
    {
        int GetInt (string key);

        bool SaveInt (string key, int value);

        int[] GetIntArray (string key);

        bool SaveIntArray (string key, int[] value);
    }
}
