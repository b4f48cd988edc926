/*
 * Holds one levelling section between two points. From matching back and fore readings it works
 * out each height difference and their mean, and later receives a distance and an adjusted
 * difference from TraverseAdjustment. Its two tolerance checks compare the first two readings on
 * each staff against the shared TraverseAdjustment.Tolerance.
 */
using System;

namespace Algorithm
{
    public class LevelSection
    {
        /// <summary>
        /// 双面水准尺法都有两个读数
        /// </summary>
        public double[] BackReadings;
        /// <summary>
        /// 双面水准尺法都有两个读数
        /// </summary>
        public double[] ForeReadings;

        /// <summary>
        /// 距离
        /// </summary>
        public double SectionDistance;

        /// <summary>
        /// 高差
        /// </summary>
        public double[] Differences;
        /// <summary>
        /// 高差的平均值
        /// </summary>
        public double MeanDifference;
        /// <summary>
        /// 平差后的高差
        /// </summary>
        public double CorrectedDifference;

        /// <summary>
        /// The count comes from backSights, so foreSights needs at least as many entries; empty
        /// arrays give a mean of 0/0, i.e. NaN.
        /// </summary>
        public LevelSection(double[] backSights, double[] foreSights)
        {
            this.BackReadings = backSights;
            this.ForeReadings = foreSights;
            int count = 0;
            count = backSights.Length;
            this.Differences = new double[count];
            double sum = 0.0;
            for (int i = 0; i < count; i++)
            {
                // Divides by 1000, so back 1523 and fore 1201 give 0.322.
                this.Differences[i] = (backSights[i] - foreSights[i]) / 1000.0;
                sum += this.Differences[i];
            }
            this.MeanDifference = sum / count;
        }


        /// <summary>
        /// 双面水准尺法的两次读数检核
        /// </summary>
        public bool IsWithinTolerance()
        {
            // Needs at least two readings in each array; compares raw readings before the division
            // by 1000, so Tolerance is in reading units.
            if (Math.Abs(this.BackReadings[0] - this.BackReadings[1]) <= TraverseAdjustment.Tolerance
                && Math.Abs(this.ForeReadings[0] - this.ForeReadings[1]) <= TraverseAdjustment.Tolerance)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 双面水准尺法的两次读数检核
        /// </summary>
        public bool CheckTolerance()
        {
            // Same test as IsWithinTolerance.
            if (Math.Abs(this.BackReadings[0] - this.BackReadings[1]) <= TraverseAdjustment.Tolerance
                && Math.Abs(this.ForeReadings[0] - this.ForeReadings[1]) <= TraverseAdjustment.Tolerance)
            {
                return true;
            }
            return false;
        }
    }
}
