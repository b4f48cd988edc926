/*
 * Derives an offset of BaseLevel above 1000 and scales it by Scale, then formats both as labelled
 * lines rounded to three decimals. calculation or ComputeValues must run first, or the output
 * methods show zeros.
 */
using System.Collections.Generic;

namespace Algorithm
{
    public class OffsetCalculation:BasicClass
    {
        public double Offset;
        public double ScaledOffset;

        /// <summary>
        /// With these defaults, 1000.15 and 2 give Offset 0.15 and ScaledOffset 0.30.
        /// </summary>
        public double BaseLevel = 1000.15;
        public double Scale = 2;

        public OffsetCalculation(double baseLevel, double scale) 
        {
            this.BaseLevel = baseLevel;
            this.Scale = scale;
        
        }

        public virtual void ComputeValues()
        {
            this.Offset = this.BaseLevel - 1000.0;
            this.ScaledOffset = this.Offset * this.Scale;
        }

        public OffsetCalculation()
            : base()
        {
        }

        /// <summary>
        /// The unit suffixes come from StringDecoder.
        /// </summary>
        public override List<string> simpleResultOutput()
        {
            List<string> results = new List<string>();
            results.Add("底点高程改正:" + AngleMath.FormatRounded(Offset, 3, true) + StringDecoder.DecryptWithKey278("GG0vbQ=="));
            results.Add("底点高程值:" + AngleMath.FormatRounded(ScaledOffset, 3, true) + StringDecoder.DecryptWithKey278("GG0="));
            return results;
        }

        public override void calculation()
        {
            this.Offset = this.BaseLevel - 1000.0;
            this.ScaledOffset = this.Offset * this.Scale;
        }

        /// <summary>
        /// Produces the same lines as simpleResultOutput.
        /// </summary>
        public virtual List<string> BuildResultLines()
        {
            List<string> results = new List<string>();
            results.Add("底点高程改正:" + AngleMath.FormatRounded(Offset, 3, true) + StringDecoder.DecryptWithKey278("GG0vbQ=="));
            results.Add("底点高程值:" + AngleMath.FormatRounded(ScaledOffset, 3, true) + StringDecoder.DecryptWithKey278("GG0="));
            return results;
        }
    }
}
