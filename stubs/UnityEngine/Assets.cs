// Stand-in for Unity's asset types and AssetBundle: a bundle is the folder
// StreamingAssets/<platform>/<bundle name>; an asset is <asset name>.json in it. A ScriptableObject
// asset is read with JsonUtility into the type its "m_Script" names (or the type asked for);
// textures, sprites and audio clips are blank placeholders (a clip takes its "length"); a prefab is
// the one the host registered under the asset's name (Host.RegisterResource), else a blank one.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; }
    }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Does nothing in this stub; in Unity, Apply uploads the texture's pixel changes to the
        /// GPU.
        /// </summary>
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? string.Empty };
        }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class AssetBundle : Object
    {
        string folder;

        public static AssetBundle LoadFromFile(string path)
        {
            // Unity opens an archive file at this path, but this stub takes a folder. As in Unity,
            // a missing path logs an error and gives null.
            if (!Directory.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return new AssetBundle { folder = path, name = Path.GetFileName(path) };
        }

        public AssetBundleRequest LoadAssetAsync(string assetName, Type type)
        {
            // The request is finished before it is returned, so the asset is ready at once; in
            // Unity an async load completes on a later frame.
            var req = new AssetBundleRequest { asset = LoadAsset(assetName, type) };
            req.Complete();
            return req;
        }

        string FindFile(string assetName)
        {
            var stem = Path.GetFileNameWithoutExtension(assetName);
            return Directory.GetFiles(folder, "*.json").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase));
        }

        public Object LoadAsset(string assetName, Type type)
        {
            var file = FindFile(assetName);
            if (file == null) return null;
            var json = File.ReadAllText(file);
            var stem = Path.GetFileNameWithoutExtension(file);
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            float Number(string key, float fallback) { return root.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : fallback; }

            if (root.TryGetProperty("m_Script", out var script))
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script.GetString())).FirstOrDefault(t => t != null) ?? type;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(ScriptableObject))
            {
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(json, so);
                so.name = stem;
                return so;
            }
            if (type == typeof(AudioClip)) return new AudioClip { name = stem, length = Number("length", 1f) };
            var tex = new Texture2D((int)Number("width", 2), (int)Number("height", 2)) { name = stem };
            if (type == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            if (type == typeof(GameObject)) return Host.LoadResource(stem) as GameObject ?? Host.Prefab(stem);
            // A type that is not handled above still gets a blank texture here, whereas Unity
            // returns null when the asset is not of the asked type.
            return tex;
        }
    }
}
