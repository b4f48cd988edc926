// Stand-in for the engine's Resources: loads files under InterfaceClass/Resources by path without
// extension (.xml, .txt, .bytes as TextAsset; .png, .jpg as Texture2D). A prefab that isn't there (prefabs are
// not written) is a blank GameObject outside the scene, for Instantiate to copy.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Only one folder is searched: the first InterfaceClass/Resources found upward from the
        /// working or program folder. Unity merges every Resources folder.
        /// </summary>
        private static readonly string root = FindRoot();
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!loaded.TryGetValue(path, out Object asset))
            {
                asset = ReadFile(path);
                if (asset == null && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
                {
                    GameObject prefab = new GameObject(Path.GetFileName(path));
                    prefab.asset = true;
                    EngineLoop.roots.Remove(prefab.transform);
                    asset = prefab;
                }
                if (asset != null)
                {
                    loaded[path] = asset;
                }
            }
            // One asset is cached per path, whichever file matched first, so with icon.png and
            // icon.txt a load of the other type gives null; Unity picks the asset by type.
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        private static Object ReadFile(string path)
        {
            string dir = root == null ? null : Path.GetDirectoryName(Path.Combine(root, path));
            string name = Path.GetFileName(path);
            if (name.Length == 0 || !Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, name + ".*"))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (Path.GetFileNameWithoutExtension(file) != name)
                {
                    continue;
                }
                if (ext == ".png" || ext == ".jpg")
                {
                    Texture2D texture = new Texture2D(2, 2) { name = name };
                    texture.LoadImage(File.ReadAllBytes(file));
                    return texture;
                }
                if (ext == ".xml" || ext == ".txt" || ext == ".bytes")
                {
                    return new TextAsset(name, File.ReadAllBytes(file));
                }
            }
            return null;
        }

        private static string FindRoot()
        {
            foreach (string start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (Directory.Exists(Path.Combine(d.FullName, "InterfaceClass", "Resources")))
                    {
                        return Path.Combine(d.FullName, "InterfaceClass", "Resources");
                    }
                }
            }
            return null;
        }
    }
}
