/*
 * Contract returning MethodInfo matches for a MethodSignature, searched over one Type or a
 * sequence of types and filtered by BindingFlags.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ScriptingBaseLib
{
    public interface IMethodFinder
    {

        IEnumerable<MethodInfo> Find(MethodSignature signature, Type t, BindingFlags Flags);
        IEnumerable<MethodInfo> Find(MethodSignature signature, IEnumerable<Type> types, BindingFlags Flags);
    }

}
