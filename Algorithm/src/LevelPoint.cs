/*
 * A serializable point on a levelling line: its name, height, a distance, and arrays of back- and
 * fore-sight readings. Each constructor fills only the members it takes, so a point may hold null
 * sight arrays, a zero height or a zero distance. DeepClone and Clone both build an independent
 * copy through CopyReadings.
 */
using System;

namespace Algorithm
{
    /// <summary>
    /// 水准路线的节点
    /// </summary>
    [Serializable]
    public class LevelPoint
    {
        /// <summary>
        /// 路线上点的名称
        /// </summary>
        public string id;

        /// <summary>
        /// 后视读数
        /// </summary>
        public double[] backSights;

        /// <summary>
        /// 前视读数
        /// </summary>
        public double[] foreSights;

        /// <summary>
        /// 距离
        /// </summary>
        public double distance;


        /// <summary>
        /// 点的高度
        /// </summary>
        public double height;

        /// <summary>
        /// Copies each reading array so changes to the copy's readings don't reach this point;
        /// distance is set separately because no constructor takes it.
        /// </summary>
        public LevelPoint DeepClone()
        {
            LevelPoint copy = new LevelPoint(CopyReadings(this.backSights), CopyReadings(this.foreSights), this.height, this.id);
            copy.distance = this.distance;
            return copy;
        }

        public LevelPoint(double[] backSights, double height, string name)
        {
            this.backSights = backSights;
            this.height = height;
            this.id = name;
        }

        /// <summary>
        /// Leaves backSights null and distance zero.
        /// </summary>
        public LevelPoint(double height, double[] foreSights, string name)
        {
            this.foreSights = foreSights;
            this.height = height;
            this.id = name;

        }
        public LevelPoint(double[] backSights, double[] foreSights, double height, string name)
        {
            this.backSights = backSights;
            this.foreSights = foreSights;
            this.height = height;
            this.id = name;
        }


        public LevelPoint(double[] backSights, double[] foreSights, string name)
        {
            this.backSights = backSights;
            this.foreSights = foreSights;
            this.id = name;
        }
        /// <summary>
        /// Allocates both arrays with readTimesForSights zeroed entries to be filled later; height
        /// stays zero.
        /// </summary>
        public LevelPoint(int readTimesForSights, string name)
        {

            this.backSights = new double[readTimesForSights];
            this.foreSights = new double[readTimesForSights];
            this.id = name;
        }

        /// <summary>
        /// Only fore sights are kept; backSights stays null and height zero.
        /// </summary>
        public LevelPoint(double[] foreSights, string name)
        {
            this.foreSights = foreSights;
            this.id = name;
        }
        public LevelPoint Clone()
        {
            LevelPoint copy = new LevelPoint(CopyReadings(this.backSights), CopyReadings(this.foreSights), this.height, this.id);
            copy.distance = this.distance;
            return copy;
        }

        /// <summary>
        /// Null stays null; otherwise Array.Clone gives a shallow copy, which for a double array
        /// copies every value.
        /// </summary>
        private static double[] CopyReadings(double[] readings)
        {
            return readings == null ? null : (double[])readings.Clone();
        }
    }

}
