/*
 * Builds general-form Lines from point pairs, intersects them by Cramer's rule, measures
 * point-to-line distance and the acute angle between two slopes, reports where a point lies
 * against a line together with its perpendicular foot, and finds the circle through three points.
 * Point pairs go through LineFromTwoPoints into IntersectLines, which gets its angle from each
 * Line's Slope via AngleBetweenSlopes; the side classifier calls IntersectLines again to find the
 * foot. The circle comes from solving a 3×3 linear system after a rank test. Each method has a
 * twin with the same body under another name.
 */
using System;
namespace Algorithm
{
	public static class LineUtils
	{
		/// <summary>
		/// Writes the circle as x² + y² + Dx + Ey + F = 0, so each point gives the row (x, y, 1)
		/// with right-hand side -(x² + y²); solving for D, E, F gives centre (-D/2, -E/2) and
		/// radius √(D² + E² - 4F)/2. For (0,0), (2,0), (0,2) this gives F=0, D=-2, E=-2, centre
		/// (1,1) and radius √2.
		/// </summary>
		public static Coordinate Circumcenter ( Coordinate first, Coordinate second, Coordinate third, out double radius )
		{
			Matrix coefficients = new Matrix( 3 );
			coefficients[0, 0] = first.x;
			coefficients[0, 1] = first.y;
			coefficients[0, 2] = 1d;
			coefficients[1, 0] = second.x;
			coefficients[1, 1] = second.y;
			coefficients[1, 2] = 1d;
			coefficients[2, 0] = third.x;
			coefficients[2, 1] = third.y;
			coefficients[2, 2] = 1d;
			Matrix constants = new Matrix( 3, 1 );
			constants[0, 0] = -first.x * first.x - first.y * first.y;
			constants[1, 0] = -second.x * second.x - second.y * second.y;
			constants[2, 0] = -third.x * third.x - third.y * third.y;
			LinearSystem system = new LinearSystem( coefficients, constants );
			Matrix solution = new Matrix( 3, 1 );
			Matrix augmented = new Matrix( 3, 4 );
			int rank;
			int augmentedRank;
			// The augmented matrix [coefficients | constants] is built only for the rank
			// comparison.
			for ( int row = 0; row < 3; row++ )
			{
				for ( int column = 0; column < 3; column++ )
					augmented[row, column] = coefficients[row, column];
				augmented[row, 3] = constants[row, 0];
			}
			rank = MatrixRank.ComputeRank( coefficients );
			augmentedRank = MatrixRank.ComputeRank( augmented );
			// Full rank of the coefficient matrix means the three points are not collinear, so the
			// system has exactly one solution.
			if ( rank == 3 && augmentedRank == 3 )
			{
				// Diagnostic console output before and after solving, using format strings from
				// StringDecoder.
				Console.WriteLine( string.Format( StringDecoder.DecryptWithKey228( "R7Z[ZWVWWR7Z[ZWVWWR7Z[ZWVWW" ), rank, augmentedRank ) );
				system.Solve( solution );
				Console.WriteLine( string.Format( StringDecoder.DecryptWithKey228( "R7Z[ZWVWW" ), solution ) );
				double coefD = solution[0, 0];
				double coefE = solution[1, 0];
				double coefF = solution[2, 0];
				radius = Math.Sqrt( coefD * coefD + coefE * coefE - 4d * coefF ) / 2d;
				return new Coordinate( -coefD / 2d, -coefE / 2d );
			}
			else
			{
				// Unequal ranks mean no circle exists, as for the collinear points (0,0), (1,1),
				// (2,2), and give radius -1; equal ranks below 3, as when two points coincide,
				// give radius 0. Both cases return null.
				if ( rank < augmentedRank )
					radius = -1d;
				else
					radius = 0d;
				return null;
			}
		}
		/// <summary>
		/// Intersects the infinite lines through each pair of points, not the segments, so the
		/// result may lie outside both segments.
		/// </summary>
		public static Coordinate LineIntersectionPoints ( Coordinate start1, Coordinate end1, Coordinate start2, Coordinate end2, out double angle )
		{
			Line first = LineFromTwoPoints( start1, end1 );
			Line second = LineFromTwoPoints( start2, end2 );
			return IntersectLines( first, second, out angle );
		}
		/// <summary>
		/// Divides the absolute Line.EvaluateAt residual by AngleMath.Hypotenuse of A and B, the
		/// usual |Ax+By+C|/√(A²+B²) distance.
		/// </summary>
		public static double DistancePointToLine ( Coordinate point, Line line )
		{
			return Math.Abs( line.EvaluateAt( point ) ) / AngleMath.Hypotenuse( line.CoefficientA, line.CoefficientB );
		}
		/// <summary>
		/// Equal x values, including two identical points, give the vertical line x - x₁ = 0.
		/// Otherwise A is the slope, B is -1 and C is the y-intercept, so (0,1), (2,5) gives 2x - y
		/// + 1 = 0. The equality test is exact, so nearly equal x values give very large slopes.
		/// </summary>
		public static Line LineThroughPoints ( Coordinate first, Coordinate second )
		{
			Line result = new Line();
			if ( first.x == second.x )
			{
				result.CoefficientA = 1d;
				result.CoefficientB = 0d;
				result.Constant = -first.x;
			}
			else
			{
				result.CoefficientA = ( first.y - second.y ) / ( first.x - second.x );
				result.CoefficientB = -1d;
				result.Constant = first.y - result.CoefficientA * first.x;
			}
			return result;
		}
		/// <summary>
		/// Solves A₁x + B₁y = -C₁ and A₂x + B₂y = -C₂ by Cramer's rule; the Coordinate built here
		/// holds the two numerators, which Coordinate.Divide takes with the determinant. For y = x
		/// (1, -1, 0) and x = 2 (1, 0, -2), the determinant is 1 and both numerators are 2, giving
		/// (2,2) and angle π/4.
		/// </summary>
		public static Coordinate IntersectLines ( Line first, Line second, out double angle )
		{
			double determinant = first.CoefficientA * second.CoefficientB - second.CoefficientA * first.CoefficientB;
			if ( determinant != 0d )
			{
				angle = LineUtils.AngleBetweenSlopes( first.Slope, second.Slope );
				return Coordinate.Divide( new Coordinate( first.CoefficientB * second.Constant - second.CoefficientB * first.Constant, first.Constant * second.CoefficientA - second.Constant * first.CoefficientA ), determinant );
			}
			// A zero determinant means the lines are parallel or coincident: the angle is still
			// set, and null is returned.
			angle = LineUtils.AngleBetweenSlopes( first.Slope, second.Slope );
			return null;
		}
		/// <summary>
		/// Same body as IntersectLines.
		/// </summary>
		public static Coordinate IntersectLineCoefficients ( Line first, Line second, out double angle )
		{
			double determinant = first.CoefficientA * second.CoefficientB - second.CoefficientA * first.CoefficientB;
			if ( determinant != 0d )
			{
				angle = LineUtils.AngleBetweenSlopes( first.Slope, second.Slope );
				return Coordinate.Divide( new Coordinate( first.CoefficientB * second.Constant - second.CoefficientB * first.Constant, first.Constant * second.CoefficientA - second.Constant * first.CoefficientA ), determinant );
			}
			angle = LineUtils.AngleBetweenSlopes( first.Slope, second.Slope );
			return null;
		}
		/// <summary>
		/// Same body as LineIntersectionPoints.
		/// </summary>
		public static Coordinate IntersectTwoSegmentLines ( Coordinate start1, Coordinate end1, Coordinate start2, Coordinate end2, out double angle )
		{
			Line first = LineFromTwoPoints( start1, end1 );
			Line second = LineFromTwoPoints( start2, end2 );
			return IntersectLines( first, second, out angle );
		}
		/// <summary>
		/// Computes the acute angle in radians from tan θ = |m₁ - m₂| / |1 + m₁m₂|. Atan2 keeps
		/// perpendicular slopes, where the denominator is 0, at π/2; slopes 1 and -1 are one
		/// example.
		/// </summary>
		public static double AngleBetweenSlopes ( double slope1, double slope2 )
		{
			// Magnitudes above 1E+20, including the infinities Line.Slope yields for B = 0, count
			// as vertical. Two vertical slopes give 0, and one vertical slope gives atan2(1, |m|)
			// for the other slope m.
			if ( Math.Abs( slope1 ) > 1E+20 )
			{
				if ( Math.Abs( slope2 ) > 1E+20 )
				{
					return 0d;
				}
				else
				{
					return Math.Atan2( 1d, Math.Abs( slope2 ) );
				}
			}
			else
				if ( Math.Abs( slope2 ) > 1E+20 )
				{
					return Math.Atan2( 1d, Math.Abs( slope1 ) );
				}
			return Math.Atan2( Math.Abs( slope1 - slope2 ), Math.Abs( 1d + slope1 * slope2 ) );
		}
		/// <summary>
		/// Same construction as LineThroughPoints; this is the version the intersection helpers
		/// call.
		/// </summary>
		public static Line LineFromTwoPoints ( Coordinate first, Coordinate second )
		{
			Line result = new Line();
			if ( first.x == second.x )
			{
				result.CoefficientA = 1d;
				result.CoefficientB = 0d;
				result.Constant = -first.x;
			}
			else
			{
				result.CoefficientA = ( first.y - second.y ) / ( first.x - second.x );
				result.CoefficientB = -1d;
				result.Constant = first.y - result.CoefficientA * first.x;
			}
			return result;
		}
		/// <summary>
		/// Picks a position label decoded by StringDecoder in one of three comparison branches. It
		/// sets foot to the perpendicular projection of point onto line, unless position equals the
		/// label tested just before that step, in which case foot is null.
		/// </summary>
		public static string ClassifyPointAgainstLine ( Coordinate point, Line line, out Coordinate foot )
		{
			string position = "";
			// A near-zero B is treated as the vertical line x = -C/A, and point.x is compared with
			// that value.
			if ( AngleMath.IsNearZero( line.CoefficientB ) )
			{
				double lineX = -line.Constant / line.CoefficientA;
				if ( point.x < lineX )
					position = StringDecoder.DecryptWithKey510( "V[ZX\\ZXT" );
				else
					if ( point.x > lineX )
					{
						position = StringDecoder.DecryptWithKey510( "TKX[L_LKN_KXVXV" );
					}
					else
					{
						position = StringDecoder.DecryptWithKey510( "XKZHT" );
					}
			}
			else
			{
				double slope = -line.CoefficientA / line.CoefficientB;
				// A near-zero A is treated as the horizontal line y = -C/B; the foot is found by
				// intersecting it with the vertical line x = point.x.
				if ( AngleMath.IsNearZero( line.CoefficientA ) )
				{
					double lineY = -line.Constant / line.CoefficientB;
					if ( point.y < lineY )
						position = StringDecoder.DecryptWithKey510( "]LYJT" );
					else
						if ( point.y > lineY )
						{
							position = StringDecoder.DecryptWithKey510( "_LTKXJT" );
						}
						else
						{
							position = StringDecoder.DecryptWithKey510( "_LTJ" );
						}
					if ( position == StringDecoder.DecryptWithKey510( "ZKS" ) )
						foot = null;
					else
					{
						Line vertical = new Line( 1d, 0d, -point.x );
						double angle;
						foot = LineUtils.IntersectLines( line, vertical, out angle );
					}
					return position;
				}
				// For a sloped line, the sign of the slope chooses between two label sets.
				// lineYAtPoint is the line's y at point.x, since Ax + By + C = 0 gives y = -A/B·x
				// - C/B.
				if ( slope > 0d )
				{
					double lineYAtPoint = slope * point.x - line.Constant / line.CoefficientB;
					if ( point.y > lineYAtPoint )
						position = StringDecoder.DecryptWithKey510( "ZJTTKXZUZWVX" );
					else
						if ( point.y < lineYAtPoint )
						{
							position = StringDecoder.DecryptWithKey510( "ZJTTKXZWVWUZ" );
						}
						else
						{
							position = StringDecoder.DecryptWithKey510( "ZJTTKXT" );
						}
				}
				else
				{
					double lineYAtPoint = slope * point.x - line.Constant / line.CoefficientB;
					if ( point.y > lineYAtPoint )
						position = StringDecoder.DecryptWithKey510( "ZJTTKXZWVWWZ" );
					else
						if ( point.y < lineYAtPoint )
						{
							position = StringDecoder.DecryptWithKey510( "ZJTTKXZWVWUZVVWVX" );
						}
						else
						{
							position = StringDecoder.DecryptWithKey510( "\\TKXT" );
						}
				}
			}
			if ( position == StringDecoder.DecryptWithKey510( "[JZS" ) )
				foot = null;
			else
			{
				// The perpendicular through point has slope B/A and intercept point.y -
				// slope·point.x. For y = 2x + 1 (A=2, B=-1, C=1) and point (0,3), lineYAtPoint is
				// 1, the perpendicular slope is -0.5, the intercept is 3, and IntersectLines gives
				// the foot (0.8, 2.6).
				double perpendicularSlope = line.CoefficientB / line.CoefficientA;
				double intercept = point.y - perpendicularSlope * point.x;
				Line perpendicular = new Line( perpendicularSlope, -1d, intercept );
				double footAngle;
				foot = LineUtils.IntersectLines( line, perpendicular, out footAngle );
			}
			return position;
		}
		/// <summary>
		/// Same body as Circumcenter, console output included.
		/// </summary>
		public static Coordinate CircumcircleCenter ( Coordinate first, Coordinate second, Coordinate third, out double radius )
		{
			Matrix coefficients = new Matrix( 3 );
			coefficients[0, 0] = first.x;
			coefficients[0, 1] = first.y;
			coefficients[0, 2] = 1d;
			coefficients[1, 0] = second.x;
			coefficients[1, 1] = second.y;
			coefficients[1, 2] = 1d;
			coefficients[2, 0] = third.x;
			coefficients[2, 1] = third.y;
			coefficients[2, 2] = 1d;
			Matrix constants = new Matrix( 3, 1 );
			constants[0, 0] = -first.x * first.x - first.y * first.y;
			constants[1, 0] = -second.x * second.x - second.y * second.y;
			constants[2, 0] = -third.x * third.x - third.y * third.y;
			LinearSystem system = new LinearSystem( coefficients, constants );
			Matrix solution = new Matrix( 3, 1 );
			Matrix augmented = new Matrix( 3, 4 );
			int rank;
			int augmentedRank;
			for ( int row = 0; row < 3; row++ )
			{
				for ( int column = 0; column < 3; column++ )
					augmented[row, column] = coefficients[row, column];
				augmented[row, 3] = constants[row, 0];
			}
			rank = MatrixRank.ComputeRank( coefficients );
			augmentedRank = MatrixRank.ComputeRank( augmented );
			if ( rank == 3 && augmentedRank == 3 )
			{
				Console.WriteLine( string.Format( StringDecoder.DecryptWithKey228( "R7Z[ZWVWWR7Z[ZWVWWR7Z[ZWVWW" ), rank, augmentedRank ) );
				system.Solve( solution );
				Console.WriteLine( string.Format( StringDecoder.DecryptWithKey228( "R7Z[ZWVWW" ), solution ) );
				double coefD = solution[0, 0];
				double coefE = solution[1, 0];
				double coefF = solution[2, 0];
				radius = Math.Sqrt( coefD * coefD + coefE * coefE - 4d * coefF ) / 2d;
				return new Coordinate( -coefD / 2d, -coefE / 2d );
			}
			else
			{
				if ( rank < augmentedRank )
					radius = -1d;
				else
					radius = 0d;
				return null;
			}
		}
		/// <summary>
		/// Same body as AngleBetweenSlopes.
		/// </summary>
		public static double SlopeAngle ( double slope1, double slope2 )
		{
			if ( Math.Abs( slope1 ) > 1E+20 )
			{
				if ( Math.Abs( slope2 ) > 1E+20 )
				{
					return 0d;
				}
				else
				{
					return Math.Atan2( 1d, Math.Abs( slope2 ) );
				}
			}
			else
				if ( Math.Abs( slope2 ) > 1E+20 )
				{
					return Math.Atan2( 1d, Math.Abs( slope1 ) );
				}
			return Math.Atan2( Math.Abs( slope1 - slope2 ), Math.Abs( 1d + slope1 * slope2 ) );
		}
		/// <summary>
		/// Same body as DistancePointToLine.
		/// </summary>
		public static double DistanceToLine ( Coordinate point, Line line )
		{
			return Math.Abs( line.EvaluateAt( point ) ) / AngleMath.Hypotenuse( line.CoefficientA, line.CoefficientB );
		}
		/// <summary>
		/// Same body as ClassifyPointAgainstLine.
		/// </summary>
		public static string SideOfLineAndFoot ( Coordinate point, Line line, out Coordinate foot )
		{
			string position = "";
			if ( AngleMath.IsNearZero( line.CoefficientB ) )
			{
				double lineX = -line.Constant / line.CoefficientA;
				if ( point.x < lineX )
					position = StringDecoder.DecryptWithKey510( "V[ZX\\ZXT" );
				else
					if ( point.x > lineX )
					{
						position = StringDecoder.DecryptWithKey510( "TKX[L_LKN_KXVXV" );
					}
					else
					{
						position = StringDecoder.DecryptWithKey510( "XKZHT" );
					}
			}
			else
			{
				double slope = -line.CoefficientA / line.CoefficientB;
				if ( AngleMath.IsNearZero( line.CoefficientA ) )
				{
					double lineY = -line.Constant / line.CoefficientB;
					if ( point.y < lineY )
						position = StringDecoder.DecryptWithKey510( "]LYJT" );
					else
						if ( point.y > lineY )
						{
							position = StringDecoder.DecryptWithKey510( "_LTKXJT" );
						}
						else
						{
							position = StringDecoder.DecryptWithKey510( "_LTJ" );
						}
					if ( position == StringDecoder.DecryptWithKey510( "ZKS" ) )
						foot = null;
					else
					{
						Line vertical = new Line( 1d, 0d, -point.x );
						double angle;
						foot = LineUtils.IntersectLines( line, vertical, out angle );
					}
					return position;
				}
				if ( slope > 0d )
				{
					double lineYAtPoint = slope * point.x - line.Constant / line.CoefficientB;
					if ( point.y > lineYAtPoint )
						position = StringDecoder.DecryptWithKey510( "ZJTTKXZUZWVX" );
					else
						if ( point.y < lineYAtPoint )
						{
							position = StringDecoder.DecryptWithKey510( "ZJTTKXZWVWUZ" );
						}
						else
						{
							position = StringDecoder.DecryptWithKey510( "ZJTTKXT" );
						}
				}
				else
				{
					double lineYAtPoint = slope * point.x - line.Constant / line.CoefficientB;
					if ( point.y > lineYAtPoint )
						position = StringDecoder.DecryptWithKey510( "ZJTTKXZWVWWZ" );
					else
						if ( point.y < lineYAtPoint )
						{
							position = StringDecoder.DecryptWithKey510( "ZJTTKXZWVWUZVVWVX" );
						}
						else
						{
							position = StringDecoder.DecryptWithKey510( "\\TKXT" );
						}
				}
			}
			if ( position == StringDecoder.DecryptWithKey510( "[JZS" ) )
				foot = null;
			else
			{
				double perpendicularSlope = line.CoefficientB / line.CoefficientA;
				double intercept = point.y - perpendicularSlope * point.x;
				Line perpendicular = new Line( perpendicularSlope, -1d, intercept );
				double footAngle;
				foot = LineUtils.IntersectLines( line, perpendicular, out footAngle );
			}
			return position;
		}
	}
}
