/*
 * Stores and reads JSON files in the app's personal folder, one file per name. Save wraps the data
 * in a CachedData built with a zero TimeSpan, serializes it with Json.NET and writes the file.
 * Load reverses this. It returns default(T) when the file is missing, when it deserializes to
 * null, or when it is older than the requested cache time.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using obsaVel.Contracts;

namespace obsaVel.Droid
{
    public class DroidCacheService : ICacheService
    {
        string basePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public DroidCacheService()
        {
        }

        public void Save<T>(T data, string name)
        {
            // Path.Combine returns name unchanged when name is an absolute path, so callers choose
            // the location by passing only a relative name.
            string destinationPath = Path.Combine(basePath, name);
            CachedData<T> successCache = new CachedData<T>(data, new TimeSpan());
            string textToSave = JsonConvert.SerializeObject(successCache);
            // WriteAllText replaces any earlier file with the same name, so only the latest save
            // per name survives.
            File.WriteAllText(destinationPath, textToSave);
        }

        /// <summary>
        /// A zero cacheTime, which is the default, turns off the age check and returns whatever was
        /// saved, however old.
        /// </summary>
        public T Load<T>(string name, TimeSpan cacheTime = new TimeSpan())
        {
            string destinationPath = Path.Combine(basePath, name);
            if (!File.Exists(destinationPath))
                return default(T);

            string jsondata = File.ReadAllText(destinationPath);
            CachedData<T> pageCache = JsonConvert.DeserializeObject<CachedData<T>>(jsondata);
            if (pageCache == null)
                return default(T);

            if (cacheTime != new TimeSpan())
            {
                // Age is measured in local time against SavedDate. For example, with cacheTime 60
                // s, an entry saved 90 s ago is rejected, while one exactly 60 s old is still
                // returned because the test is strictly greater-than.
                TimeSpan lifeTime = DateTime.Now - pageCache.SavedDate;
                if (lifeTime.TotalSeconds > cacheTime.TotalSeconds)
                    return default(T);
            }

            return pageCache.Content;
        }
    }
}
