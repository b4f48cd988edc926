using System;

namespace ScriptingBaseLib.Types
{
  public interface ITypeCastingChecker
    {
        /// <summary>
        /// Whether a value of t1 may be converted to t2.
        /// </summary>
        bool CanCastTo(Type t1 , Type t2);
    }
}
