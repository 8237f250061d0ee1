/*
 * Exposes base addresses and an API key as mutable public static fields, so any code can read or
 * reassign them at runtime.
 */
namespace obsaVel.Models
{
    public class ApiCommon
    {
        public static string SimoBaseUrl = "http://mobile.seadata.example/simo";
        public static string CMABaseUrl = "https://mobile.seadata.example/cma2";
        public static string AemetBaseUrl = "https://opendata.aemet.es/opendata";
        public static string AemetApiKey = "YOUR_AEMET_API_KEY";
    }
}
