using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace dalvaLin.Workstation.Infra;

/// <summary>
/// Wrappers over Newtonsoft.Json that build new settings on every call. Culture is the invariant
/// culture unless one is passed, so numbers and dates don't depend on the machine's locale.
/// </summary>
public static class JsonHelper
{
    /// <summary>
    /// Serializes an object into a Json string.
    /// </summary>
    /// <param name="value">The object being serialized.</param>
    /// <param name="culture">The culture to serialize the value with. Optional.</param>
    /// <param name="camelCase">Indicates whether property names should be camel cased. Defaults to 'False'.</param>
    /// <param name="typeNameHandling">Indicates whether TypeNameHandling should be used. Defaults to 'False'.</param>
    /// <returns>The Json string.</returns>
    public static string Serialize(object value, CultureInfo? culture = null, bool camelCase = false, bool typeNameHandling = false)
    {
        var settings = new JsonSerializerSettings();

        // Each object is written once with an "$id" and later occurrences become "$ref", so a
        // shared or cyclic reference doesn't recurse.
        settings.PreserveReferencesHandling = PreserveReferencesHandling.Objects;
        settings.Culture = CultureInfo.InvariantCulture;
        if (culture != null) settings.Culture = culture;

        if (camelCase) settings.ContractResolver = new CamelCasePropertyNamesContractResolver();

        // All adds "$type" to every object. Deserialize needs typeNameHandling true to read those
        // back as the written types.
        if (typeNameHandling) settings.TypeNameHandling = TypeNameHandling.All;
        
        return JsonConvert.SerializeObject(value, settings);
    }

    public static T Deserialize<T>(string value, CultureInfo? culture = null, bool typeNameHandling = false)
    {
        var settings = new JsonSerializerSettings();

        settings.Culture = CultureInfo.InvariantCulture;
        if (culture != null) settings.Culture = culture;

        if (typeNameHandling) settings.TypeNameHandling = TypeNameHandling.All;

        return JsonConvert.DeserializeObject<T>(value, settings);
    }
}
