/*
 * Lists the methods of one type, or of several types in turn, that satisfy the binding flags and
 * for which the signature matcher reports IsMatched; every candidate is checked and the matches
 * come back as a list. Reflection gives no fixed method order, so which of several matching
 * overloads comes first may vary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ScriptingBaseLib
{
    class MethodFinder_ : IMethodFinder
    {
        IMethodSignatureMatcher signnatureMatcher;
        public MethodFinder_(IMethodSignatureMatcher signnatureMatcher)
        {
            this.signnatureMatcher = signnatureMatcher;
        }
        public IEnumerable<MethodInfo> Find(MethodSignature signature, Type t, BindingFlags Flags)
        {
            var methods = t.GetMethods(Flags);
            var matches = methods.ToList().Where(x => signnatureMatcher.Match(signature, x).IsMatched);
            return matches.ToList();
        }

        public IEnumerable<MethodInfo> Find(MethodSignature signature, IEnumerable<Type> types, BindingFlags Flags)
        {
            IEnumerable<MethodInfo> methods = types.ToList().SelectMany(x => x.GetMethods(Flags));
            
            var matches = methods.ToList().Where(x => signnatureMatcher.Match(signature, x).IsMatched);
            return matches.ToList();
        }
    }
}
