/*
 * Computes a latitude-dependent amplitude and from it a correction scaled by Depth and Gradient.
 * parameterCalculate, or ComputeAmplitude, reads LatitudeDegrees and LatitudeMinutes with seconds
 * fixed at zero and sets Amplitude. calculation and UpdateCorrection rerun that step before
 * forming Correction, so they can be called on their own. The output methods only format the
 * current fields, partly with labels produced by StringDecoder.
 */
using System;
using System.Collections.Generic;

namespace Algorithm
{
    public class SeaLevelDrift:BasicClass
    {
        /// <summary>
        /// Amplitude is set by parameterCalculate or ComputeAmplitude; Correction by calculation or
        /// UpdateCorrection.
        /// </summary>
        public double Amplitude;
        public double Correction;

        public virtual void ComputeAmplitude()
        {
            double latitude = AngleMath.SignedDmsToRadians(this.LatitudeDegrees, this.LatitudeMinutes, 0.0);
            // With the default 24°30′, sin 49° ≈ 0.7547 gives Amplitude ≈ 1.160e-6.
            this.Amplitude = 1.5371E-06 * Math.Sin(2.0 * latitude);
        }

        public override List<string> simpleResultOutput()
        {
            List<string> results = new List<string>();
            // Scales Amplitude by 1e9 and rounds to whole units, so 1.160e-6 shows as 1160.
            results.Add("地潮改正:" + AngleMath.FormatRounded(Amplitude * 1000000000.0, 0, false) + "米/年");
            results.Add("地潮改正:" + AngleMath.FormatSignedValue(Correction, false) + StringDecoder.DecryptWithKey469("HG0="));
            return results;
        }

        /// <summary>
        /// Defaults used by the parameterless constructor: Depth 500, latitude 24°30′, Gradient −3.
        /// </summary>
        public double Depth = 500;
        /// <summary>
        /// 度
        /// </summary>
        public double LatitudeDegrees = 24;
        /// <summary>
        /// 分
        /// </summary>
        public double LatitudeMinutes = 30;
        public double Gradient = -3;

        public SeaLevelDrift()
            : base()
        {
        }

        public override void calculation()
        {
            this.parameterCalculate();
            // With the defaults, −1.160e-6 × 500 × (−3) × 1000 ≈ 1.74; a negative Gradient with a
            // positive Amplitude gives a positive Correction.
            this.Correction = -this.Amplitude * this.Depth * this.Gradient * 1000.0;
        }

        public override void parameterCalculate()
        {
            double latitude = AngleMath.SignedDmsToRadians(this.LatitudeDegrees, this.LatitudeMinutes, 0.0);
            this.Amplitude = 1.5371E-06 * Math.Sin(2.0 * latitude);
        }

        public override List<string> resultOutput()
        {
            List<string> results = new List<string>();
            results.Add("地潮改正:" + AngleMath.FormatRounded(Amplitude * 1000000000.0, 0, false) + "米/年");
            // Prints the product Depth × Gradient to one decimal, −1500.0 with the defaults.
            results.Add("铅直形变:" + AngleMath.FormatRounded(Depth * Gradient, 1, true));
            results.Add(StringDecoder.DecryptWithKey494("ZOKItOato+W4uOawtOWHhumdouS4jeW5s+ihjOaUueato+aVsM61Cj0tQcK3SMK3zpTPhgo9") + AngleMath.FormatSignedValue(Correction, false) + StringDecoder.DecryptWithKey494("A20="));
            return results;
        }

        /// <summary>
        /// Runs the same steps as calculation.
        /// </summary>
        public virtual void UpdateCorrection()
        {
            this.parameterCalculate();
            this.Correction = -this.Amplitude * this.Depth * this.Gradient * 1000.0;
        }

        /// <summary>
        /// Produces the same lines as simpleResultOutput.
        /// </summary>
        public virtual List<string> BuildSimpleLines()
        {
            List<string> results = new List<string>();
            results.Add("地潮改正:" + AngleMath.FormatRounded(Amplitude * 1000000000.0, 0, false) + "米/年");
            results.Add("地潮改正:" + AngleMath.FormatSignedValue(Correction, false) + StringDecoder.DecryptWithKey469("HG0="));
            return results;
        }

        /// <summary>
        /// Sets all four inputs; Amplitude and Correction stay zero until a calculation method
        /// runs.
        /// </summary>
        public SeaLevelDrift(double depth, double latitudeDegrees, double latitudeMinutes, double gradient)
        {
            this.Depth = depth;
            this.LatitudeDegrees = latitudeDegrees;
            this.LatitudeMinutes = latitudeMinutes;
            this.Gradient = gradient;
        }

        /// <summary>
        /// Produces the same lines as resultOutput.
        /// </summary>
        public virtual List<string> BuildLines()
        {
            List<string> results = new List<string>();
            results.Add("地潮改正:" + AngleMath.FormatRounded(Amplitude * 1000000000.0, 0, false) + "米/年");
            results.Add("铅直形变:" + AngleMath.FormatRounded(Depth * Gradient, 1, true));
            results.Add(StringDecoder.DecryptWithKey494("ZOKItOato+W4uOawtOWHhumdouS4jeW5s+ihjOaUueato+aVsM61Cj0tQcK3SMK3zpTPhgo9") + AngleMath.FormatSignedValue(Correction, false) + StringDecoder.DecryptWithKey494("A20="));
            return results;
        }
    }
}
