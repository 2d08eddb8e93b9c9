/*
 * Wraps Newtonsoft.Json with settings built fresh on each call. The culture defaults to invariant,
 * and callers can override it or opt into full type-name metadata. Serialization also preserves
 * object references and can emit camel-case property names.
 */
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace dalvaLin.PrinterDataCollector.Infra
{
    public static class JsonHelper
    {
        public static string Serialize(object value, CultureInfo culture = null, bool camelCase = false, bool typeNameHandling = false)
        {
            // With PreserveReferencesHandling.Objects, an object reached twice is written once
            // with an $id. Later occurrences become $ref pointers, which also stops endless output
            // from cyclic graphs.
            var jsonSetting = new JsonSerializerSettings()
            {
                PreserveReferencesHandling = PreserveReferencesHandling.Objects,
                Culture = CultureInfo.InvariantCulture
            };

            if (culture != null)
            {
                jsonSetting.Culture = culture;
            }

            // Deserialize has no camelCase flag, because Newtonsoft matches property names
            // case-insensitively when reading.
            if (camelCase == true)
            {
                jsonSetting.ContractResolver = new CamelCasePropertyNamesContractResolver();
            }

            if (typeNameHandling == true)
            {
                jsonSetting.TypeNameHandling = TypeNameHandling.All;
            }

            return JsonConvert.SerializeObject(value, jsonSetting);
        }

        public static T Deserialize<T>(string value, CultureInfo culture = null, bool typeNameHandling = false)
        {
            var jsonSetting = new JsonSerializerSettings()
            {
                Culture = CultureInfo.InvariantCulture
            };

            if (culture != null)
            {
                jsonSetting.Culture = culture;
            }

            if (typeNameHandling == true)
            {
                jsonSetting.TypeNameHandling = TypeNameHandling.All;
            }

            return JsonConvert.DeserializeObject<T>(value, jsonSetting);
        }
    }
}
