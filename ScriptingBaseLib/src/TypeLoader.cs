/*
 * Loads assemblies from given files, from every DLL under given directories, or the executing
 * assembly, each on a thread-pool task, and returns their types. Every load also merges the types
 * into LoadedTypes, adding only those not already present, so the collection grows across calls
 * while each return holds just that call's types. FindFormAssembliesAsync and
 * LoadFormAssembliesAsync run the same code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Reflection;

namespace ScriptingBaseLib
{
    public class TypeLoader : ITypeLoader
    {
        public TypeLoader()
        {
            // LoadedTypes starts empty and has a public setter, so a caller can swap in its own
            // collection, which the loaders then add to.
            LoadedTypes = new List<Type>();
        }
        public  ICollection<Type> LoadedTypes { get; set; }
        public async Task<IEnumerable<Type>> FindFormAssembliesAsync(params string[] assembliyNames)
        {
            return await Task.Run(() => LoadFormAssemblyNames(assembliyNames));
        }

        /// <summary>
        /// Returns the types of every file in names and merges them into LoadedTypes; an empty
        /// names array gives an empty list.
        /// </summary>
        private IEnumerable<Type> LoadFormAssemblyNames(params string[] names)
        {
            List<Type> allTypes = new List<Type>();
            foreach (var item in names)
            {
                 // Assembly.LoadFile needs an absolute path; a file that fails to load or whose
                 // types cannot all be loaded throws out of the task, leaving types from earlier
                 // files already merged.
                 Type[] types = Assembly.LoadFile(item).GetTypes();
                 allTypes.AddRange(types);
                 types.ToList().ForEach(x => { if (!LoadedTypes.Contains(x)) LoadedTypes.Add(x); });
            }
            return allTypes.ToList();
        }

        public async Task<IEnumerable<Type>> LoadFormAssemblyAsync(string AssemblyName)
        {
            return await Task.Run(() =>
            {
                var types = Assembly.LoadFile(AssemblyName).GetTypes();
                types.ToList().ForEach(x => { if (!LoadedTypes.Contains(x)) LoadedTypes.Add(x); });
                // The returned array holds all of the assembly's types, including those already in
                // LoadedTypes.
                return types;
            });
        }


        public async Task<IEnumerable<Type>> LoadFormExcecutingAssemblyAsync()
        {
            return await Task.Run(() =>
            {
                 // GetExecutingAssembly here is the assembly containing this code.
                 var types = Assembly.GetExecutingAssembly().GetTypes();
                 types.ToList().ForEach(x => { if (!LoadedTypes.Contains(x)) LoadedTypes.Add(x); });
                 return types;
            });
        }

        /// <summary>
        /// Paths that are not existing directories are skipped silently; every *.dll below the
        /// rest, including subfolders, is loaded, and one that fails to load (a native DLL, a
        /// missing dependency) is skipped.
        /// </summary>
        public async Task<IEnumerable<Type>> LoadAllFromDirectoriesAsync(params string[] Paths)
        {
            return await Task.Run(() =>
            {
                // GetFullPath turns relative directory results into the absolute paths that
                // LoadFile needs.
                var types = Paths.ToList().Where(x => Directory.Exists(x)).ToList().
                                            SelectMany(y => Directory.GetFiles(y, "*.dll", SearchOption.AllDirectories).
                                                                        Select(q => Path.GetFullPath(q))).
                                                                        SelectMany(file => { try { return Assembly.LoadFile(file).GetTypes(); }
                                                                                             catch (Exception e) when (e is BadImageFormatException || e is FileLoadException || e is ReflectionTypeLoadException) { return Type.EmptyTypes; } }).
                                                                        ToList();
                types.ToList().ForEach(x => { if (!LoadedTypes.Contains(x)) LoadedTypes.Add(x); });
                return types.ToList();
            });
        }

        public async Task<IEnumerable<Type>> LoadFormAssembliesAsync(params string[] assembliyNames)
        {
            return await Task.Run(() => LoadFormAssemblyNames(assembliyNames));
        }
    }
}
