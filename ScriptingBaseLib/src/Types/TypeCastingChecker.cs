/*
 * Decides whether one type converts to another. Seven numeric and char source types are answered
 * from a fixed table; any other source is tested at runtime, reference types by assignability and
 * value types by a trial conversion of their default value.
 */
using System;
using System.Collections.Generic;

namespace ScriptingBaseLib.Types
{
   public class TypeCastingChecker:ITypeCastingChecker
    {
        public Dictionary<Type, ICollection<Type> > ValidForConversion { get; set; }

        public TypeCastingChecker()
        {
            ValidForConversion = new Dictionary<Type, ICollection<Type>>();
            // Each source maps to itself and wider types, so CanCastTo(int, long) is true while
            // CanCastTo(long, int) is false.
            ValidForConversion[typeof(byte)] = new List<Type> { typeof(byte),typeof(char),typeof(int),typeof(short),typeof(int),typeof(long),typeof(float),typeof(double) };
            ValidForConversion[typeof(char)] = new List<Type> {  typeof(char), typeof(int), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double) };
            ValidForConversion[typeof(short)] = new List<Type> { typeof(int), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double) };
            ValidForConversion[typeof(int)] = new List<Type> { typeof(int), typeof(int), typeof(long), typeof(float), typeof(double) };
            ValidForConversion[typeof(long)] = new List<Type> { typeof(long), typeof(float), typeof(double) };
            ValidForConversion[typeof(float)] = new List<Type> {  typeof(float), typeof(double) };
            ValidForConversion[typeof(double)] = new List<Type> { typeof(double) };
            
        }


        public bool CanCastTo( Type sourceType , Type targetType)
        {

            // A listed source never reaches the runtime test, so int to decimal returns false.
            if (ValidForConversion.Keys.Contains(sourceType))
                return ValidForConversion[sourceType].Contains(targetType);
            else
            {
               try
               {
                    // A value of sourceType is converted, its default for a value type; a reference type casts
                    // only to a type it derives from or implements.
                    if (!sourceType.IsValueType) return targetType.IsAssignableFrom(sourceType);
                    // Example: bool's default false converts to string, so bool to string is true;
                    // DateTime to double throws InvalidCastException and returns false.
                    Convert.ChangeType(Activator.CreateInstance(sourceType), targetType);
               }

               catch(Exception)
               {
                    return false;
               }

               return true;
            }

        }


    }
}
