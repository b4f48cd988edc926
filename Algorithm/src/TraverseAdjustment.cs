/*
 * Adjusts a levelling line of LevelPoint objects. The constructor pairs each point's back sights
 * with the next point's fore sights into a LevelSection and sums their mean differences.
 * AdjustHeights, or its twin ApplyHeightAdjustment, forms the misclosure for the connection kind,
 * spreads it over the sections evenly or by distance, and carries heights forward from the first
 * point. Heights are written back into the caller's LevelPoint objects. The two static limits are
 * shared by every instance and by LevelSection's tolerance checks, so changing them affects all
 * checks.
 */
using System;

namespace Algorithm
{
    public class TraverseAdjustment
    {
        public ConnectionKind type;
        public LevelPoint[] Points;

        /// <summary>
        /// 高差
        /// </summary>
        public LevelSection[] Sections;

        /// <summary>
        /// Sum of every section's MeanDifference, gathered once in the constructor.
        /// </summary>
        public double SumOfMeans;

        /// <summary>
        /// 水准路线总长
        /// </summary>
        public double TotalDistance;
        /// <summary>
        /// 附和路段高差总不符值
        /// </summary>
        public double Misclosure;
        /// <summary>
        /// 限差,单位毫米比如50mm
        /// </summary>
        public static double fh_allow = 50;
        /// <summary>
        /// 检查高度误差
        /// </summary>
        public static double Tolerance = 5;
        /// <summary>
        /// When true, the misclosure is spread in proportion to each section's distance instead of
        /// evenly.
        /// </summary>
        public bool UseDistanceWeighting = false;

        /// <summary>
        /// Needs at least one point, since zero points makes the array length −1 and throws.
        /// Points[i].backSights must be set for every point but the last, and foreSights for every
        /// point but the first.
        /// </summary>
        public TraverseAdjustment(ConnectionKind type, LevelPoint[] points, bool useDistanceWeighting = false)
        {
            this.type = type;
            this.Points = points;
            this.UseDistanceWeighting = useDistanceWeighting;
            int count = points.Length;
            this.Sections = new LevelSection[count - 1];
            for (int i = 0; i < count - 1; i++)
            {
                this.Sections[i] = new LevelSection(points[i].backSights, points[i + 1].foreSights);
                this.SumOfMeans += this.Sections[i].MeanDifference;
            }
        }




        /// <summary>
        /// Converts fh_allow from millimetres to the units of Misclosure, so 50 becomes 0.05;
        /// meaningful only after AdjustHeights has set Misclosure.
        /// </summary>
        public bool IsMisclosureAcceptable()
        {
            if (Math.Abs(this.Misclosure) <= fh_allow / 1000.0)
            {
                return true;
            }
            return false;
        }

        public void AdjustHeights()
        {
            // BranchNumber lines get no misclosure or corrections; only distances are gathered.
            if (this.type != ConnectionKind.BranchNumber)
            {
                this.Misclosure = 0.0;
                switch (this.type)
                {
                    case ConnectionKind.Close:
                    case ConnectionKind.ReturnBranch:
                        // A closed route should sum to zero, so the whole sum is the misclosure.
                        this.Misclosure = this.SumOfMeans;
                        break;
                    case ConnectionKind.Connexio:
                        {
                            int count = this.Points.Length;
                            // For a connecting route the sum is compared with the known height
                            // difference of the end points: a sum of 2.512 with ends 100.000 and
                            // 102.500 gives 0.012.
                            this.Misclosure = this.SumOfMeans - (this.Points[count - 1].height - this.Points[0].height);
                            break;
                        }
                }
                if (UseDistanceWeighting)
                {
                    // Distances must be copied into the sections before the rate is taken; a
                    // TotalDistance of zero makes the rate infinite or NaN.
                    AccumulateDistances();
                    int sectionCount = this.Sections.Length;
                    double perDistance = this.Misclosure / this.TotalDistance;
                    for (int i = 0; i < sectionCount; i++)
                    {
                        // Misclosure 0.012, TotalDistance 1200 and a section of 300 take 0.003 off
                        // that section's mean.
                        this.Sections[i].CorrectedDifference = this.Sections[i].MeanDifference - perDistance * this.Sections[i].SectionDistance;
                    }
                }
                else
                {
                    int sectionCount = this.Sections.Length;
                    // An equal share: Misclosure 0.012 over three sections removes 0.004 from
                    // each.
                    double perSection = this.Misclosure / sectionCount;
                    for (int i = 0; i < sectionCount; i++)
                    {
                        this.Sections[i].CorrectedDifference = this.Sections[i].MeanDifference - perSection;
                    }
                }
            }
            else
            {
                this.AccumulateDistances();
            }
            int pointCount = this.Points.Length;
            if (this.type != ConnectionKind.BranchNumber)
            {
                // Any other kind stops here: the sections still get corrections from a zero
                // misclosure, but no heights change.
                if (this.type != ConnectionKind.Close && this.type != ConnectionKind.ReturnBranch && this.type != ConnectionKind.Connexio)
                {
                    return;
                }
                // Stops before the last point, whose height is kept as given; each height is the
                // previous one plus the corrected difference.
                for (int i = 1; i < pointCount - 1; i++)
                {
                    this.Points[i].height = this.Points[i - 1].height + this.Sections[i - 1].CorrectedDifference;
                }
            }
            else
            {
                // Propagates the raw mean differences through every point, the last one included.
                for (int i = 1; i < pointCount; i++)
                {
                    this.Points[i].height = this.Points[i - 1].height + this.Sections[i - 1].MeanDifference;
                }
            }
        }

        /// <summary>
        /// Same test as IsMisclosureAcceptable.
        /// </summary>
        public bool CheckMisclosure()
        {
            if (Math.Abs(this.Misclosure) <= fh_allow / 1000.0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the same steps as AdjustHeights.
        /// </summary>
        public void ApplyHeightAdjustment()
        {
            if (this.type != ConnectionKind.BranchNumber)
            {
                this.Misclosure = 0.0;
                switch (this.type)
                {
                    case ConnectionKind.Close:
                    case ConnectionKind.ReturnBranch:
                        this.Misclosure = this.SumOfMeans;
                        break;
                    case ConnectionKind.Connexio:
                        {
                            int count = this.Points.Length;
                            this.Misclosure = this.SumOfMeans - (this.Points[count - 1].height - this.Points[0].height);
                            break;
                        }
                }
                if (UseDistanceWeighting)
                {
                    AccumulateDistances();
                    int sectionCount = this.Sections.Length;
                    double perDistance = this.Misclosure / this.TotalDistance;
                    for (int i = 0; i < sectionCount; i++)
                    {
                        this.Sections[i].CorrectedDifference = this.Sections[i].MeanDifference - perDistance * this.Sections[i].SectionDistance;
                    }
                }
                else
                {
                    int sectionCount = this.Sections.Length;
                    double perSection = this.Misclosure / sectionCount;
                    for (int i = 0; i < sectionCount; i++)
                    {
                        this.Sections[i].CorrectedDifference = this.Sections[i].MeanDifference - perSection;
                    }
                }
            }
            else
            {
                this.AccumulateDistances();
            }
            int pointCount = this.Points.Length;
            if (this.type != ConnectionKind.BranchNumber)
            {
                if (this.type != ConnectionKind.Close && this.type != ConnectionKind.ReturnBranch && this.type != ConnectionKind.Connexio)
                {
                    return;
                }
                for (int i = 1; i < pointCount - 1; i++)
                {
                    this.Points[i].height = this.Points[i - 1].height + this.Sections[i - 1].CorrectedDifference;
                }
            }
            else
            {
                for (int i = 1; i < pointCount; i++)
                {
                    this.Points[i].height = this.Points[i - 1].height + this.Sections[i - 1].MeanDifference;
                }
            }
        }

        /// <summary>
        /// Section i takes the distance stored on Points[i], so the last point's distance is not
        /// used; TotalDistance is reset first so repeated calls don't accumulate.
        /// </summary>
        public void AccumulateDistances()
        {
            int count = this.Points.Length;
            this.TotalDistance = 0;
            for (int i = 0; i < count - 1; i++)
            {
                this.Sections[i].SectionDistance = this.Points[i].distance;
                this.TotalDistance += this.Sections[i].SectionDistance;
            }
        }

        /// <summary>
        /// Same as AccumulateDistances.
        /// </summary>
        public void SumDistances()
        {
            int count = this.Points.Length;
            this.TotalDistance = 0;
            for (int i = 0; i < count - 1; i++)
            {
                this.Sections[i].SectionDistance = this.Points[i].distance;
                this.TotalDistance += this.Sections[i].SectionDistance;
            }
        }
    }
}
