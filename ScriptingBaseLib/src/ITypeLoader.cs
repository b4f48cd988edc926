/*
 * Contract for loading Type objects asynchronously from directories, from named assemblies or from
 * the executing assembly, with a settable LoadedTypes collection alongside.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ScriptingBaseLib
{
    public interface ITypeLoader
    {

        ICollection<Type> LoadedTypes { get; set; }

        Task<IEnumerable<Type>> LoadAllFromDirectoriesAsync(params string[] Paths);
        Task<IEnumerable<Type>> LoadFormAssemblyAsync(string AssemblyName);
        Task<IEnumerable<Type>> LoadFormExcecutingAssemblyAsync();
        Task<IEnumerable<Type>> LoadFormAssembliesAsync(params string[] assembliyNames);
    }
}
