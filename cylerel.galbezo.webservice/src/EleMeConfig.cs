/*
 * Holds process-wide mutable settings for the API client: consumer credentials, restaurant id and
 * request base URL.
 */
namespace cylerel.galbezo.webservice
{
    public static class EleMeConfig
    {
        public static string comsumer_key = "YOUR_CONSUMER_KEY";
        public static string consumer_secret = "YOUR_CONSUMER_SECRET";
        public static int restaurant_id = 0;
        /// <summary>
        /// Read once at type initialization from the ELEME_API_URL app setting; the built-in
        /// address applies only when that key is missing.
        /// </summary>
        public static string reqBaseUrl = System.Configuration.ConfigurationSettings.AppSettings["ELEME_API_URL"] ?? "http://v2.openapi.ele.me/";
    }
}
