// Stand-in for JSON.cs, the public-domain JSON parser pasted into Unity projects (JSON.JsonDecode);
// hands on to System.Text.Json.
using System.Collections;
using System.Text.Json;

public class JSON {
    /// <summary>
    /// Objects give a Hashtable, arrays an ArrayList, numbers a double, then string, bool or null;
    /// text that is not JSON gives null.
    /// </summary>
    public static object JsonDecode(string json) {
        if (json == null) return null;
        try {
            using (var document = JsonDocument.Parse(json)) return Decode(document.RootElement);
        } catch (JsonException) {
            return null;
        }
    }

    static object Decode(JsonElement element) {
        switch (element.ValueKind) {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (var property in element.EnumerateObject()) table[property.Name] = Decode(property.Value);
                return table;
            case JsonValueKind.Array:
                var list = new ArrayList();
                foreach (var item in element.EnumerateArray()) list.Add(Decode(item));
                return list;
            case JsonValueKind.Number: return element.GetDouble();
            case JsonValueKind.String: return element.GetString();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}
