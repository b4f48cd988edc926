/*
 * Plane coordinate helpers on Coordinate and AngleMath: rotating an offset about an origin,
 * undoing that rotation, placing a point at an angle and distance, and reading back the angle and
 * distance between two points. Rotation and polar methods take angles in degrees, measured from
 * the x axis toward y, while the bearing methods return radians. Each method has a second form
 * with an identical body.
 */
using System;

namespace Algorithm
{
    public static class PolarGeometry
    {
        /// <summary>
        /// Treats point as an offset from origin, rotates it by angle and adds origin: point (1,0)
        /// with angle 90 ends near origin + (0,1).
        /// </summary>
        public static Coordinate RotateAbout(Coordinate origin, Coordinate point, double angle)
        {
            angle = AngleMath.DegreesToRadians(angle);
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            Coordinate rotated = new Coordinate(point.x * cos - point.y * sin, point.x * sin + point.y * cos);
            return Coordinate.Add(origin, rotated);
        }

        /// <summary>
        /// Inverse of RotateAbout: subtracts origin and rotates by −angle, so RotateBack(o,
        /// RotateAbout(o, p, a), a) returns p up to rounding.
        /// </summary>
        public static Coordinate RotateBack(Coordinate origin, Coordinate point, double angle)
        {
            angle = AngleMath.DegreesToRadians(angle);
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            Coordinate offset = Coordinate.Subtract(point, origin);
            return new Coordinate(offset.x * cos + offset.y * sin, -sin * offset.x + cos * offset.y);
        }

        /// <summary>
        /// Places a point distance away along angle, so angle 0 and distance 5 give origin + (5,0).
        /// </summary>
        public static Coordinate PolarOffsetFrom(Coordinate origin, double angle, double distance)
        {
            angle = AngleMath.DegreesToRadians(angle);
            Coordinate point = new Coordinate(distance * Math.Cos(angle), distance * Math.Sin(angle));
            return Coordinate.Add(origin, point);
        }


        public static Coordinate RotateAboutPoint(Coordinate origin, Coordinate point, double angle)
        {
            angle = AngleMath.DegreesToRadians(angle);
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            return Coordinate.Add(origin, new Coordinate(point.x * cos - point.y * sin, point.x * sin + point.y * cos));
        }

        public static Coordinate PolarOffset(Coordinate origin, double angle, double distance)
        {
            angle = AngleMath.DegreesToRadians(angle);
            Coordinate pointQ = new Coordinate(distance * Math.Cos(angle), distance * Math.Sin(angle));
            return Coordinate.Add(origin, pointQ);
        }

        /// <summary>
        /// Returns {angle in radians, distance}; Atan2 yields (−π, π], so negative angles are
        /// shifted into [0, 2π): an offset of (0,−1) gives 3π/2. Equal points give angle 0.
        /// </summary>
        public static double[] BearingAndDistance(Coordinate from, Coordinate to)
        {
            double deltaX = to.x - from.x;
            double deltaY = to.y - from.y;
            double angle = Math.Atan2(deltaY, deltaX);

            if (angle < 0)
                angle += 2 * Math.PI;

            double distance = AngleMath.Hypotenuse(deltaX, deltaY);

            return new double[]{
                angle,
                distance
            };
        }

        /// <summary>
        /// Same as RotateBack.
        /// </summary>
        public static Coordinate RotateBackFrom(Coordinate origin, Coordinate point, double angle)
        {
            angle = AngleMath.DegreesToRadians(angle);
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            Coordinate offset = Coordinate.Subtract(point, origin);
            return new Coordinate(offset.x * cos + offset.y * sin, -sin * offset.x + cos * offset.y);
        }

        /// <summary>
        /// Same as BearingAndDistance.
        /// </summary>
        public static double[] BearingAndDistanceOf(Coordinate from, Coordinate to)
        {
            double deltaX = to.x - from.x;
            double deltaY = to.y - from.y;
            double angle = Math.Atan2(deltaY, deltaX);

            if (angle < 0)
                angle += 2 * Math.PI;

            double distance = AngleMath.Hypotenuse(deltaX, deltaY);

            return new double[]{
                angle,
                distance
            };
        }
    }
}
