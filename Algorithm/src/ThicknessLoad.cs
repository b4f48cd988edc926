/*
 * Computes one correction as the difference between TopLevel and BottomLevel times Coefficient and
 * Span, and formats it as a single signed line. calculation and ComputeLoad do the same work, and
 * the output reads Correction as last set, zero before either runs.
 */
using System.Collections.Generic;

namespace Algorithm
{
    public class ThicknessLoad:BasicClass
    {
        public double Correction;
        public double TopLevel=35;
        public double BottomLevel = 20;
        public double Coefficient = 0.012;
        public double Span = 5;

        public ThicknessLoad(double topLevel, double bottomLevel, double coefficient, double span)
        {
            this.TopLevel = topLevel;
            this.BottomLevel = bottomLevel;
            this.Coefficient = coefficient;
            this.Span = span;
        }

        public override List<string> simpleResultOutput()
        {
            List<string> results = new List<string>();
            // The unit suffix comes from StringDecoder.
            results.Add("气温影响改正:" + AngleMath.FormatSignedValue(Correction, false) + StringDecoder.DecryptWithKey161("/W0="));
            return results;
        }

        public virtual void ComputeLoad()
        {
            // With the defaults, (35 − 20) × 0.012 × 5 = 0.9; swapping the two levels flips the
            // sign.
            this.Correction = (this.TopLevel - this.BottomLevel) * this.Coefficient * this.Span;
        }

        public ThicknessLoad()
            : base()
        {
        }

        public override void calculation()
        {
            this.Correction = (this.TopLevel - this.BottomLevel) * this.Coefficient * this.Span;
        }

        public virtual List<string> BuildSimpleLines()
        {
            List<string> results = new List<string>();
            results.Add("气温影响改正:" + AngleMath.FormatSignedValue(Correction, false) + StringDecoder.DecryptWithKey161("/W0="));
            return results;
        }
    }
}
