namespace Algorithm
{
    public static class ValueMath
    {
        /// <summary>
        /// Subtracts baseline, scales by 1000, then adds offset; for example, value 1.5, baseline
        /// 1.2 and offset 2 give about 302.
        /// </summary>
        public static double ScaledDelta(double value, double baseline, double offset)
        {
            return (value - baseline) * 1000d + offset;
        }

        /// <summary>
        /// Places text between two strings returned by StringDecoder.DecryptWithKey181.
        /// </summary>
        public static string WrapLabel(string text)
        {
            return StringDecoder.DecryptWithKey181("") + text + StringDecoder.DecryptWithKey181("");
        }

        public static string WrapString(string text)
        {
            return StringDecoder.DecryptWithKey181("") + text + StringDecoder.DecryptWithKey181("");
        }

        /// <summary>
        /// Uses the same formula as ScaledDelta.
        /// </summary>
        public static double ScaledDeltaOffset(double value, double baseline, double offset)
        {
            return (value - baseline) * 1000d + offset;
        }
    }
}
