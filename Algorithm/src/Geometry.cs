/*
 * Area formulas for circular segments and sectors, ellipses, triangles and polygons, plus a
 * triangle-inequality test, as stateless static functions. Angles are in radians, and the
 * chord-segment methods derive an angle and a radius before reusing SectorArea. Each method has a
 * twin with the same formula under another name, so an edit to one belongs in both.
 */
using System;
namespace Algorithm
{
	public static class Geometry
	{
		/// <summary>
		/// Chord c and sagitta h give tan(angle/4) = 2h/c and r = c/(2·sin(angle/2)); the
		/// centre-to-chord triangle is then subtracted from the sector, so c=2, h=1 gives angle π,
		/// r=1 and area π/2.
		/// </summary>
		public static double ChordSegmentArea ( double chord, double height )
		{
			double angle = 4d * Math.Atan( 2d * height / chord );
			double radius = chord / ( 2d * Math.Sin( angle / 2d ) );
			double area = SectorArea( radius, angle ) - chord * ( radius - height ) / 2d;
			return area;
		}
		public static double ChordSegmentAreaFromCoords ( double chord, double height )
		{
			double angle = 4d * Math.Atan( 2d * height / chord );
			double radius = chord / ( 2d * Math.Sin( angle / 2d ) );
			double area = SectorArea( radius, angle ) - chord * ( radius - height ) / 2d;
			return area;
		}
		/// <summary>
		/// Gives the minor sector only; a chord longer than 2·radius makes Asin return NaN.
		/// </summary>
		public static double SectorAreaFromChord ( double radius, double chord )
		{
			double angle = 2d * Math.Asin( chord / ( 2d * radius ) );
			return angle * radius * radius / 2d;
		}
		public static double SectorArea ( double radius, double angle )
		{
			return angle * radius * radius / 2d;
		}
		public static double EllipseArea ( double semiAxisA, double semiAxisB )
		{
			return semiAxisA * semiAxisB * Math.PI;
		}
		/// <summary>
		/// Sides 3, 4, 5 give s=6 and √36 = 6; positive sides that break the triangle inequality
		/// make the product negative, so the result is NaN.
		/// </summary>
		public static double TriangleAreaHeron ( double sideA, double sideB, double sideC )
		{
			double semiPerimeter = ( sideA + sideB + sideC ) / 2d;
			return Math.Sqrt( semiPerimeter * ( semiPerimeter - sideA ) * ( semiPerimeter - sideB ) * ( semiPerimeter - sideC ) );
		}
		/// <summary>
		/// Shoelace formula, with the last vertex wrapping to the first; Abs removes the effect of
		/// vertex order, so (0,0),(1,0),(1,1),(0,1) sums to 2 and gives 1, and an empty array gives
		/// 0.
		/// </summary>
		public static double PolygonArea ( Coordinate[] points )
		{
			int count = points.Length;
			double sum = 0d;
			for ( int i = 0; i < count; i++ )
			{
				if ( i == count - 1 )
				{
					sum += points[i].x * points[0].y - points[0].x * points[i].y;
				}
				else
				{
					sum += points[i].x * points[i + 1].y - points[i + 1].x * points[i].y;
				}
			}
			return Math.Abs( sum ) / 2d;
		}
		public static double EllipseAreaFromAxes ( double semiAxisA, double semiAxisB )
		{
			return semiAxisA * semiAxisB * Math.PI;
		}
		public static double PolygonAreaFromPoints ( params Coordinate[] points )
		{
			int count = points.Length;
			double sum = 0d;
			for ( int i = 0; i < count; i++ )
			{
				if ( i == count - 1 )
				{
					sum += points[i].x * points[0].y - points[0].x * points[i].y;
				}
				else
				{
					sum += points[i].x * points[i + 1].y - points[i + 1].x * points[i].y;
				}
			}
			return Math.Abs( sum ) / 2d;
		}
		public static double SectorAreaByRadius ( double radius, double angle )
		{
			return angle * radius * radius / 2d;
		}
		public static double SectorAreaFromChordAlt ( double radius, double chord )
		{
			double angle = 2d * Math.Asin( chord / ( 2d * radius ) );
			return angle * radius * radius / 2d;
		}
		public static double TriangleAreaBySides ( double sideA, double sideB, double sideC )
		{
			double semiPerimeter = ( sideA + sideB + sideC ) / 2d;
			return Math.Sqrt( semiPerimeter * ( semiPerimeter - sideA ) * ( semiPerimeter - sideB ) * ( semiPerimeter - sideC ) );
		}
		/// <summary>
		/// The inequalities are strict, so a degenerate triple such as 1, 2, 3 returns false.
		/// </summary>
		public static bool IsValidTriangle ( double sideA, double sideB, double sideC )
		{
			if ( sideA + sideB > sideC && sideB + sideC > sideA && sideA + sideC > sideB )
				return true;
			else
				return false;
		}
		public static bool CanFormTriangle ( double sideA, double sideB, double sideC )
		{
			if ( sideA + sideB > sideC && sideB + sideC > sideA && sideA + sideC > sideB )
				return true;
			else
				return false;
		}
	}
}
