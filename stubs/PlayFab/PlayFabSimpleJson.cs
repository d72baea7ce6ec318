// Stand-in for PlayFab's bundled SimpleJson (PlayFab.Json.PlayFabSimpleJson, part of the PlayFab SDK, not available
// here): DeserializeObject reads JSON into a type's public fields and properties; the strategy argument is unused.
using System.Text.Json;

namespace PlayFab.Json
{
    public interface IJsonSerializerStrategy { }

    public static class PlayFabSimpleJson
    {
        public static T DeserializeObject<T>(string json, IJsonSerializerStrategy jsonSerializerStrategy) =>
            JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}
