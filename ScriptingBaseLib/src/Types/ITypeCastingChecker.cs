using System;

namespace ScriptingBaseLib.Types
{
  public interface ITypeCastingChecker
    {
        /// <summary>
        /// Whether a value of sourceType may be converted to targetType.
        /// </summary>
        bool CanCastTo(Type sourceType , Type targetType);
    }
}
