/*
 * Builds a MethodSignature from a name and the argument texts, typing each argument with
 * DetectFromData.
 */
using System.Collections.Generic;
using System.Linq;

namespace ScriptingBaseLib
{
    class MethodSignatureBuilder_ : IMethodSignatureBuilder
    {
        IDataTypeService dataTypeDetector;
        public MethodSignatureBuilder_(IDataTypeService dataTypeDetector)
        {
            this.dataTypeDetector = dataTypeDetector;
        }
        public MethodSignature Build(string MethodName, IEnumerable<string> parametres)
        {
            return new MethodSignature()
            {
                Name = MethodName,
                ParameterTypes = parametres.ToList().Select(x => dataTypeDetector.DetectFromData(x))
            };
        }
    }
}
