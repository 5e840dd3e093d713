/*
 * Converts between objects and JSON text with System.Text.Json, treating a null object or null or
 * empty text as "no data" instead of calling the serializer.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace Eltevo.Templates {
    public static class JsonHelper {
        public static string FromClass<TClass>(TClass data, bool isEmptyToNull = false, JsonSerializerOptions options = null) where TClass : class {
            var strSave = string.Empty;
            if(!EqualityComparer<TClass>.Default.Equals(data, default)) {
                strSave = JsonSerializer.Serialize(data, options);
            }

            // With isEmptyToNull, an object that serializes to an empty JSON object becomes the
            // literal "null"; a null object still yields an empty string.
            return isEmptyToNull ? strSave == "{}" ? "null" : strSave : strSave;
        }
        public static TClass ToClass<TClass>(string data, JsonSerializerOptions options = null) where TClass : class {
            return !string.IsNullOrEmpty(data) ? JsonSerializer.Deserialize<TClass>(data, options) : default;
        }
    }
}
