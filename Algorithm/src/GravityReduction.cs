/*
 * Computes a height correction from the difference in latitude-dependent gravity between two
 * points. parameterCalculate, or its twin ComputeGravities, turns each degree-minute-second
 * latitude into radians and evaluates the same normal gravity formula for both points. It then
 * derives a mean gravity reduced by height, and calculation and Recompute use those three fields
 * to set Correction. The latitude, height and result fields are shared public state, so the
 * gravity step must run before Correction is formed. Every output method only formats whatever the
 * fields currently hold.
 */
using System;
using System.Collections.Generic;

namespace Algorithm
{
    public class GravityReduction : BasicClass
    {

        /// <summary>
        /// Gravity values in milligals, as the output labels state; zero until parameterCalculate
        /// or ComputeGravities runs.
        /// </summary>
        public double GravityStart;
        public double GravityEnd;
        public double MeanGravity;
        /// <summary>
        /// Height correction, set only by calculation or Recompute.
        /// </summary>
        public double Correction;


        /// <summary>
        /// Builds four lines from the current fields, rounded to two decimals; the second, third
        /// and last labels come from StringDecoder rather than literals.
        /// </summary>
        public virtual List<string> FormatLines()
        {
            List<string> results = new List<string>();
            results.Add("底点纬度加速度:" + AngleMath.FormatRounded(this.GravityEnd, 2, false) + "毫伽");
            results.Add(StringDecoder.DecryptWithKey441("KLNpPQ==") + AngleMath.FormatRounded(this.GravityStart, 2, false) + "毫伽");
            results.Add(StringDecoder.DecryptWithKey441("KLNtPQ==") + AngleMath.FormatRounded(this.MeanGravity, 2, false) + "毫伽");
            results.Add("气压影响改正:" + AngleMath.FormatSignedValue(this.Correction, false) + StringDecoder.DecryptWithKey441("i20="));
            return results;
        }

        /// <summary>
        /// Defaults used by the parameterless constructor; the first latitude feeds GravityStart
        /// and the second feeds GravityEnd.
        /// </summary>
        public double Height = 100;
        public double LatitudeDegrees = 38;
        public double LatitudeMinutes = 35;
        public double LatitudeSeconds = 36;
        public double SecondLatitudeDegrees = 38;
        public double SecondLatitudeMinutes = 12;
        public double SecondLatitudeSeconds = 48;

        public GravityReduction()
            : base()
        {
        }

        public override void parameterCalculate()
        {
            double latitude = AngleMath.SignedDmsToRadians(this.LatitudeDegrees, this.LatitudeMinutes, this.LatitudeSeconds);
            // Normal gravity in milligals: at latitude 0 both sine terms vanish and the result is
            // exactly 978032.0, and it grows toward the poles.
            this.GravityStart = 978032.0 * (1.0 + 0.0053024 * Math.Sin(latitude) * Math.Sin(latitude) - 5.8E-06 * Math.Sin(2.0 * latitude) * Math.Sin(2.0 * latitude));
            double secondLatitude = AngleMath.SignedDmsToRadians(this.SecondLatitudeDegrees, this.SecondLatitudeMinutes, this.SecondLatitudeSeconds);
            this.GravityEnd = 978032.0 * (1.0 + 0.0053024 * Math.Sin(secondLatitude) * Math.Sin(secondLatitude) - 5.8E-06 * Math.Sin(2.0 * secondLatitude) * Math.Sin(2.0 * secondLatitude));
            // Averages the two gravities and lowers the mean by 0.1543 per unit of Height, so the
            // default Height 100 takes 15.43 off the average.
            this.MeanGravity = (this.GravityStart + this.GravityEnd) / 2.0 - 0.1543 * this.Height;
        }

        public override void calculation()
        {
            this.parameterCalculate();
            // Depends on MeanGravity from the step above; GravityEnd − GravityStart = 20, Height
            // 100 and MeanGravity near 980000 give about −0.00204. A MeanGravity of zero would
            // yield infinity or NaN.
            this.Correction = -(this.GravityEnd - this.GravityStart) * this.Height / this.MeanGravity;
        }

        public override List<string> resultOutput()
        {
            List<string> results = new List<string>();

            // Same values as FormatLines, but every label is a literal and the correction carries
            // a millimetre unit label.
            results.Add("底点纬度加速度:" + AngleMath.FormatRounded(this.GravityEnd, 2, false) + "毫伽");
            results.Add("冲突点纬度加速度:" + AngleMath.FormatRounded(this.GravityStart, 2, false) + "毫伽");
            results.Add("平均纬度加速度:" + AngleMath.FormatRounded(this.MeanGravity, 2, false) + "毫伽");
            results.Add("气压影响改正:" + AngleMath.FormatSignedValue(this.Correction, false) + "毫米");
            return results;
        }

        /// <summary>
        /// Runs the same two steps as calculation, in the same order.
        /// </summary>
        public virtual void Recompute()
        {
            this.parameterCalculate();
            this.Correction = -(this.GravityEnd - this.GravityStart) * this.Height / this.MeanGravity;
        }

        /// <summary>
        /// Repeats parameterCalculate's gravity steps without touching Correction.
        /// </summary>
        public virtual void ComputeGravities()
        {
            double latitude = AngleMath.SignedDmsToRadians(this.LatitudeDegrees, this.LatitudeMinutes, this.LatitudeSeconds);
            this.GravityStart = 978032.0 * (1.0 + 0.0053024 * Math.Sin(latitude) * Math.Sin(latitude) - 5.8E-06 * Math.Sin(2.0 * latitude) * Math.Sin(2.0 * latitude));
            double secondLatitude = AngleMath.SignedDmsToRadians(this.SecondLatitudeDegrees, this.SecondLatitudeMinutes, this.SecondLatitudeSeconds);
            this.GravityEnd = 978032.0 * (1.0 + 0.0053024 * Math.Sin(secondLatitude) * Math.Sin(secondLatitude) - 5.8E-06 * Math.Sin(2.0 * secondLatitude) * Math.Sin(2.0 * secondLatitude));
            this.MeanGravity = (this.GravityStart + this.GravityEnd) / 2.0 - 0.1543 * this.Height;
        }

        public override List<string> simpleResultOutput()
        {
            List<string> results = new List<string>();
            results.Add("底点纬度加速度:" + AngleMath.FormatRounded(this.GravityEnd, 2, false) + "毫伽");
            results.Add(StringDecoder.DecryptWithKey441("KLNpPQ==") + AngleMath.FormatRounded(this.GravityStart, 2, false) + "毫伽");
            results.Add(StringDecoder.DecryptWithKey441("KLNtPQ==") + AngleMath.FormatRounded(this.MeanGravity, 2, false) + "毫伽");
            results.Add("气压影响改正:" + AngleMath.FormatSignedValue(this.Correction, false) + StringDecoder.DecryptWithKey441("i20="));
            return results;
        }



        /// <summary>
        /// Sets all seven inputs; the gravity and correction fields stay zero until a calculation
        /// method runs.
        /// </summary>
        public GravityReduction(double height, double latitudeDegrees, double latitudeMinutes, double latitudeSeconds, double secondLatitudeDegrees, double secondLatitudeMinutes, double secondLatitudeSeconds)
        {
            this.Height = height;
            this.LatitudeDegrees = latitudeDegrees;
            this.LatitudeMinutes = latitudeMinutes;
            this.LatitudeSeconds = latitudeSeconds;
            this.SecondLatitudeDegrees = secondLatitudeDegrees;
            this.SecondLatitudeMinutes = secondLatitudeMinutes;
            this.SecondLatitudeSeconds = secondLatitudeSeconds;
        }

        /// <summary>
        /// Produces the same lines as resultOutput.
        /// </summary>
        public virtual List<string> BuildResultLines()
        {
            List<string> results = new List<string>();
            results.Add("底点纬度加速度:" + AngleMath.FormatRounded(this.GravityEnd, 2, false) + "毫伽");
            results.Add("冲突点纬度加速度:" + AngleMath.FormatRounded(this.GravityStart, 2, false) + "毫伽");
            results.Add("平均纬度加速度:" + AngleMath.FormatRounded(this.MeanGravity, 2, false) + "毫伽");
            results.Add("气压影响改正:" + AngleMath.FormatSignedValue(this.Correction, false) + "毫米");
            return results;
        }
    }
}
