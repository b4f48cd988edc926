/*
 * A method name with the detected sDataType of each argument, in argument order.
 */
using System.Collections.Generic;

namespace ScriptingBaseLib
{
   public  class MethodSignature
    {
        public string Name { get; set; }
 
        public   IEnumerable<sDataType> ParameterTypes { get; set; }
    }
}
