/*
 * Public wrapper that takes the container's IParameterExtractor at construction and forwards
 * Extract to it.
 */
using System.Collections.Generic;
using Unity;

namespace ScriptingBaseLib
{
    public class ParameterExtractor : IParameterExtractor
    {
        private IParameterExtractor extractor = null;
        public ParameterExtractor()
        {
            extractor = InitScriptingLib.container.Resolve<IParameterExtractor>();
        }
        public IEnumerable<string> Extract(string FuncCallStr)
        {
            return extractor.Extract(FuncCallStr);
        }
    }
}
