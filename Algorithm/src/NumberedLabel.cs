/*
 * Splits a label into the text before its first run of ASCII digits, the number those digits form,
 * and the text after. It then builds follow-on labels by incrementing that number. Prefix and
 * Suffix come either from the constructor or from one of the parse methods, and Next or Advance
 * reuses them with the next number.
 */
namespace Algorithm
{
    //Summary: Element of connexio: a label such as C1 is split into Prefix "C", Number 1 and Suffix ""
    //This is used to generated connexio or terminal strings
    /// <summary>
    /// Used to build connection labels
    /// </summary>
    public class NumberedLabel
    {
        public string Prefix;
        public string Suffix;
        public int Number;

        public void ParseLabel(string label)
        {
            // Two substring replacements with decoded strings are applied before scanning, so
            // Prefix and Suffix are taken from the replaced text.
            label = label.Replace(StringDecoder.DecryptWithKey447("nI+z"), StringDecoder.DecryptWithKey447("/AeR"));
            label = label.Replace(StringDecoder.DecryptWithKey447("nLem"), StringDecoder.DecryptWithKey447("s1VDYA=="));
            string text = "";
            int start = 0;
            bool foundDigit = false;
            for (int i = 0; i < label.Length; i++)
            {
                int code = label[i];
                // Codes 48 to 57 are the characters 0 to 9, and scanning stops at the first
                // non-digit after a digit, so only the first digit run is read.
                if (code > 47 && code < 58)
                {
                    text += label[i];
                    if (!foundDigit)
                    {
                        start = i;
                        foundDigit = true;
                    }
                }
                else if (foundDigit)
                {
                    break;
                }
            }
            // With no digits the fields keep their earlier values, and a label such as C12A gives
            // Prefix C, Number 12 and Suffix A. If the digits overflow an int, TryParse leaves
            // Number at 0 but Prefix and Suffix are still set.
            if (!(text == ""))
            {
                int.TryParse(text, out Number);
                Prefix = label.Substring(0, start);
                Suffix = label.Substring(start + text.Length, label.Length - start - text.Length);
            }
        }

        /// <summary>
        /// Parses the same way as ParseLabel but returns early when no digit is found.
        /// </summary>
        public void ParseLabelValue(string s)
        {
            s = s.Replace(StringDecoder.DecryptWithKey447("nI+z"), StringDecoder.DecryptWithKey447("/AeR"));
            s = s.Replace(StringDecoder.DecryptWithKey447("nLem"), StringDecoder.DecryptWithKey447("s1VDYA=="));
            string number = "";
            int start = 0;
            bool havefind = false;
            for (int i = 0; i < s.Length; i++)
            {
                int code = s[i];
                if (code > 47 && code < 58)
                {
                    number += s[i];
                    if (havefind == false)
                    {
                        start = i;
                        havefind = true;
                    }
                }
                else
                {
                    if (havefind == true)
                        break;
                }
            }
            if (number == "")
                return;
            int.TryParse(number, out Number);
            Prefix = s.Substring(0, start);
            Suffix = s.Substring(start + number.Length, s.Length - start - number.Length);
        }

        public string Next()
        {
            // Number is incremented before formatting, so after parsing C12A this returns C13A and
            // leaves Number at 13.
            return Prefix + (++Number) + Suffix;
        }

        public string Advance()
        {
            // Behaves exactly like Next and shares the same counter.
            return Prefix + (++Number) + Suffix;
        }

        /// <summary>
        /// Starts the counter at 0, so the first Next call returns the prefix, then 1, then the
        /// suffix.
        /// </summary>
        public NumberedLabel(string relativeHeadAddress, string relativeEndAddress)
        {
            Prefix = relativeHeadAddress;
            Suffix = relativeEndAddress;
            Number = 0;
        }
    }
}
