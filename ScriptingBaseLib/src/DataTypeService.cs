/*
 * Classifies text as int, double, DateTime, bool or string by testing it against a fixed sequence
 * of regex patterns, and converts between the sDataType enum and CLR types. ConvertToDetectedType,
 * DetectFormStringData and DetectFromData run the same sequence and differ only in returning a
 * parsed value, a Type or an enum value, so a change to the order or to one pattern belongs in all
 * three. DetectFormsDataType maps enum to Type and DetectFormType maps Type back to enum.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using RegexModeling;

namespace ScriptingBaseLib
{
    public class DataTypeService : IDataTypeService
    {
        string numericPattern = RegexModel.Only(RegexModel.DecimapOrExpPattern());
        string datePattern = RegexModel.Only(RegexModel.DatePattern());
        string timePattern = RegexModel.Only(RegexModel.TimePattern());
        string datetimePattern = RegexModel.Only(RegexModel.DateTimePattern());
        /// <summary>
        /// Case-sensitive, so only lowercase "true" and "false" count as bool; "True" falls through
        /// to the word pattern and is treated as text, provided no earlier pattern matches it.
        /// </summary>
        string boolPattern = @"^((true)|(false))$";
        /// <summary>
        /// Accepts one or more runs of word characters separated by whitespace, such as "hello
        /// world"; any punctuation, as in "a-b" or "x,y", fails it and the string stays
        /// unclassified.
        /// </summary>
        string strPattern = @"^(\w+\s*)+\w?$";
        string intPattern = RegexModel.Only(RegexModel.IniPattern());
        /// <summary>
        /// Checks run in a fixed order, so int is tried before the wider number pattern and "3"
        /// becomes int, not double; a whole number beyond the int range becomes double.
        /// </summary>
        public object ConvertToDetectedType(string data)
        {
            // Null or empty input gives null. Date, time and date-time matches are parsed by
            // Convert.ToDateTime under the current culture, while doubles use the invariant
            // culture; text matching no pattern also gives null.
            if (string.IsNullOrEmpty(data))
                return null;
            else if (Regex.IsMatch(data, intPattern) && int.TryParse(data, out _))
                return Convert.ToInt32(data);
            else if (Regex.IsMatch(data, numericPattern))
                return Convert.ToDouble(data, CultureInfo.InvariantCulture);
            else if (Regex.IsMatch(data, datePattern))
                return Convert.ToDateTime(data);
            else if (Regex.IsMatch(data, timePattern))
                return Convert.ToDateTime(data);
            else if (Regex.IsMatch(data, datetimePattern))
                return Convert.ToDateTime(data);
            else if (Regex.IsMatch(data, boolPattern))
               return Convert.ToBoolean(data);
            else if (Regex.IsMatch(data, strPattern))
                return data;
               
            else return null;
        }

        /// <summary>
        /// Maps each handled enum value to its CLR type, with UnKnown becoming object and Void
        /// becoming typeof(void); an enum value not listed reaches the final return and yields
        /// null.
        /// </summary>
        public Type DetectFormsDataType(sDataType type)
        {
            if (type == sDataType.Bool)
            {
                return typeof(Boolean);
            }
            else if (type == sDataType.DateTime)
            {
                return typeof(DateTime);
            }
            else if (type == sDataType.Double)
            {
                return typeof(double);
            }
            else if (type == sDataType.Int)
            {
                return typeof(int);
            }
            else if (type == sDataType.String)
            {
                return typeof(string);
            }
            else if (type == sDataType.Void)
            {
                return typeof(void);
            }
            else if (type == sDataType.UnKnown)
            {
                return typeof(object);
            }

            return null;
        }
        /// <summary>
        /// Same checks and order as ConvertToDetectedType, but returns the detected Type: null or
        /// empty input gives typeof(void) rather than null, and unmatched text gives null.
        /// </summary>
        public  Type DetectFormStringData(string data)
        {
            if (string.IsNullOrEmpty(data))
                return typeof(void);
            else if (Regex.IsMatch(data, intPattern) && int.TryParse(data, out _))
                return typeof(int);
            else if (Regex.IsMatch(data, numericPattern))
                return typeof(double);
            else if (Regex.IsMatch(data, datePattern))
                return typeof(DateTime);
            else if (Regex.IsMatch(data, timePattern))
                return typeof(DateTime);
            else if (Regex.IsMatch(data, datetimePattern))
                return typeof(DateTime);
            else if (Regex.IsMatch(data, boolPattern))
                return typeof(Boolean);
            else if (Regex.IsMatch(data, strPattern))
                return typeof(String);
            else return null;
        }

        /// <summary>
        /// Int16, Int32 and Int64 all map to Int, and Single and Double to Double; every other
        /// type, such as decimal or byte, maps to UnKnown. t must not be null, since t.Equals is
        /// called on it.
        /// </summary>
        public  sDataType DetectFormType(Type t)
        {
            if (t.Equals(typeof(Int32)))
            {
                return sDataType.Int;
            }
            else if ( t.Equals(typeof(Int16)))
            {
                return sDataType.Int;
            }
            else if ( t.Equals(typeof(Int64)))
            {
                return sDataType.Int;
            }
            else if ( t.Equals(typeof(Int32)))
            {
                return sDataType.Int;
            }
            else if (t.Equals(typeof(Int64)))
            {
                return sDataType.Int;
            }
            else if ( t.Equals(typeof(Single)))
            {
                return sDataType.Double;
            }
            else if ( t.Equals(typeof(Double)))
            {
                return sDataType.Double;
            }
            else if ( t.Equals(typeof(DateTime)))
            {
                return sDataType.DateTime;
            }
            else if ( ( t.Equals(typeof(Boolean))))
            {
                return sDataType.Bool;
            }
            else if ( t.Equals(typeof(Boolean)))
            {
                return sDataType.Bool;
            }
            else if (t.Equals(typeof(String)))
            {
                return sDataType.String;
            }
            else if (t.Equals(typeof(void)))
            {
                return sDataType.Void;
            }
            else
                return sDataType.UnKnown;
        }

        /// <summary>
        /// Same sequence as the other detectors, returning an enum value: null or empty gives Void
        /// and unmatched text gives UnKnown. A whole number that matches the int pattern but fails
        /// int.TryParse moves on to the later checks.
        /// </summary>
        public sDataType DetectFromData(string data)
        {
            // These locals shadow the fields of the same names, hold the same patterns and are
            // rebuilt on every call.
            string numericPattern =  RegexModel.Only(RegexModel.DecimapOrExpPattern());
            string datePattern = RegexModel.Only(RegexModel.DatePattern());
            string timePattern = RegexModel.Only(RegexModel.TimePattern());
            string datetimePattern = RegexModel.Only(RegexModel.DateTimePattern());
            string boolPattern = @"^((true)|(false))$";
            string strPattern = @"^(\w+\s*)+\w?$";
            string intPattern = RegexModel.Only(RegexModel.IniPattern());
            if (string.IsNullOrEmpty(data))
                return sDataType.Void;
            else if (Regex.IsMatch(data, intPattern) && int.TryParse(data, out _))
                return sDataType.Int;
            else if (Regex.IsMatch(data, numericPattern))
                return sDataType.Double;
            else if (Regex.IsMatch(data, datePattern))
                return sDataType.DateTime;
            else if (Regex.IsMatch(data, timePattern))
                return sDataType.DateTime;
            else if (Regex.IsMatch(data, datetimePattern))
                return sDataType.DateTime;
            else if (Regex.IsMatch(data, boolPattern))
                return sDataType.Bool;
            else if (Regex.IsMatch(data, strPattern))
                return sDataType.String;
            else return sDataType.UnKnown;
        }
    }
}
