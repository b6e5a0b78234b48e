namespace BelleRio.Mobile.Shared
{
    public interface IUserPreferencesLoader
    {
        /// <summary>
        /// Loads and persists local user preferences if any.
        /// </summary>
        /// <returns>The preferences.</returns>
        UserPreferences Load ();

        /// <summary>
        /// Save the specified preferences.
        /// </summary>
        /// <param name="preferences">Preferences.</param>
        void Save (UserPreferences preferences);
    }
}
