/*
 * Saves user preferences as JSON in settings.json under the personal folder. Load returns a new,
 * empty instance if the file does not exist. Save overwrites the whole file.
 */
using System.IO;

namespace BelleRio.Mobile.Shared
{
    public class UserPreferences
    {
        public string LastDataHash { get; set; }
    }

    public class UserPreferencesLoader : IUserPreferencesLoader
    {
        /// <summary>
        /// The path is worked out once, when the type is first used.
        /// </summary>
        static readonly string SettingsFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "settings.json");

        public UserPreferences Load()
        {
            if (!File.Exists(SettingsFile))
            {
                return new UserPreferences();
            }
            return Newtonsoft.Json.JsonConvert.DeserializeObject<UserPreferences>(File.ReadAllText(SettingsFile));
        }

        public void Save(UserPreferences preferences)
        {
            if (preferences == null)
            {
                throw new System.ArgumentNullException("preferences");
            }
            File.WriteAllText(SettingsFile, Newtonsoft.Json.JsonConvert.SerializeObject(preferences));
        }
    }
}
