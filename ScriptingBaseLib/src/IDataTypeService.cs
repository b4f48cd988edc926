/*
 * Declares the sDataType enumeration and a service contract that maps between raw strings, CLR
 * Type objects and sDataType values, and converts strings to objects.
 */
using System;

namespace ScriptingBaseLib
{
    public enum sDataType
    {
        Void,
         String,
         DateTime,
         Bool,
         Double,
         Int,
        UnKnown
        
    }

    public interface IDataTypeService
    {
       sDataType DetectFromData(string data);
       sDataType DetectFormType(Type t);
       Type DetectFormsDataType(sDataType type);
       Type DetectFormStringData(string data);

        object ConvertToDetectedType(string data);
    }
}
