// Stand-in for Unity's PlayerPrefs (engine; not rebuilt): a JSON file in Host.SaveFolder, written on each change.
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private static JsonObject values;

        private static string FilePath => Path.Combine(Host.SaveFolder, "PlayerPrefs.json");

        // Read again on next use (the save folder changed).
        internal static void Reload() => values = null;

        private static JsonObject Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject ?? new JsonObject() : new JsonObject();
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static string GetString(string key) => Values[key] is JsonValue v && v.TryGetValue(out string s) ? s : "";

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Each set writes the file at once, unlike Unity, which writes to disk only on Save or
            // when the application quits.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Host.SaveFolder);
            File.WriteAllText(FilePath, Values.ToJsonString(Options));
        }
    }
}
