// Stand-in for Unity.Helpers.JsonHelper: serialises any object, arrays included, to compact JSON with System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Unity.Helpers
{
    public static class JsonHelper
    {
        // Public fields (inherited ones too) under their own names; object-typed members by runtime type.
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        public static string Json(object obj)
        {
            return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType(), Options);
        }
    }
}
