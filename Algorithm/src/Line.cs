/*
 * Holds a line in general form A·x + B·y + C = 0 as public mutable fields; EvaluateAt returns the
 * signed residual, which is zero on the line and whose sign tells which side a point lies on.
 */
namespace Algorithm
{
	public class Line
	{
		public double CoefficientA;
		public double CoefficientB;
		public double Constant;
		public Line ()
		{
		}
		public Line ( double coefficientA, double coefficientB, double constant )
		{
			this.CoefficientA = coefficientA;
			this.CoefficientB = coefficientB;
			this.Constant = constant;
		}
		public double EvaluateAt ( Coordinate point )
		{
			return this.CoefficientA * point.x + this.CoefficientB * point.y + this.Constant;
		}
		/// <summary>
		/// A vertical line (B = 0) gives an infinite slope.
		/// </summary>
		public double Slope
		{
			get
			{
				return -this.CoefficientA / this.CoefficientB;
			}
		}
		[System.Runtime.CompilerServices.SpecialName]
		public double GetSlope ()
		{
			return -this.CoefficientA / this.CoefficientB;
		}
		public double Evaluate ( Coordinate point )
		{
			return this.CoefficientA * point.x + this.CoefficientB * point.y + this.Constant;
		}
	}
}
