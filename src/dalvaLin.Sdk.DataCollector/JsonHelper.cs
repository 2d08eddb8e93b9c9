/*
 * Wraps Json.NET with a fixed set of serializer settings. Output uses invariant culture unless the
 * caller passes one. Optional camel-case names and embedded type names can also be switched on.
 * Serialize and Deserialize must be called with the same typeNameHandling flag for type
 * information to round-trip.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Globalization;

namespace dalvaLin.Sdk.DataCollector
{
    public static class JsonHelper
    {
        public static string Serialize(object value, CultureInfo culture = null, bool camelCase = false, bool typeNameHandling = false)
        {
            // PreserveReferencesHandling.Objects writes "$id" on each object and "$ref" for
            // repeated references to the same instance. This applies only when serializing.
            var settings = new JsonSerializerSettings
            {
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                Culture = CultureInfo.InvariantCulture
            };

            if (culture != null)
            {
                settings.Culture = culture;
            }

            if (camelCase)
            {
                settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            }

            if (typeNameHandling)
            {
                // With TypeNameHandling.All, a "$type" property is written for every object and
                // collection.
                settings.TypeNameHandling = TypeNameHandling.All;
            }

            string json = JsonConvert.SerializeObject(value, settings);
            return json;
        }

        /// <summary>
        /// There is no camelCase option here.
        /// </summary>
        public static T Deserialize<T>(string value, CultureInfo culture = null, bool typeNameHandling = false)
        {
            var settings = new JsonSerializerSettings
            {
                Culture = CultureInfo.InvariantCulture
            };

            if (culture != null)
            {
                settings.Culture = culture;
            }

            if (typeNameHandling)
            {
                // With this flag set, "$type" entries in the input choose the concrete types that
                // are created.
                settings.TypeNameHandling = TypeNameHandling.All;
            }

            var result = JsonConvert.DeserializeObject<T>(value, settings);
            return result;
        }
    }
}
