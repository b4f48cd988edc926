/*
 * Holds a three-part value whose meaning follows the DistanceFlag preference. With the flag set,
 * X, Y and Z are kept and joined with underscores and a decoded suffix, and X alone is rounded
 * when Y and Z are both zero. Without it, only X is kept and the parts are formatted by
 * FormatDmsValue.
 */
using System;

[Serializable]
public class Point3D
{
	public virtual string FormatPoint()
	{
		string text = "";
		if (InterfaceClass.Preferences.DistanceFlag)
		{
			if (Y == 0.0 && Z == 0.0)
			{
				text = Algorithm.AngleMath.FormatRoundedDefault(X);
			}
			else
			{
				text = string.Concat(new object[]
				{
					X,
					"_",
					Y,
					"_",
					Z,
					StringDecoder.can("k4Cz")
				});
			}
		}
		else
		{
			text = Algorithm.AngleMath.FormatDmsValue(X, Y, Z, true);
		}
		return text;
	}

	/// <summary>
	/// Gives the same text as FormatPoint, but a subclass can override FormatPoint without changing
	/// this.
	/// </summary>
	public override string ToString()
	{
		string text = "";
		if (InterfaceClass.Preferences.DistanceFlag)
		{
			if (Y == 0.0 && Z == 0.0)
			{
				text = Algorithm.AngleMath.FormatRoundedDefault(X);
			}
			else
			{
				text = string.Concat(new object[]
				{
					X,
					"_",
					Y,
					"_",
					Z,
					StringDecoder.can("k4Cz")
				});
			}
		}
		else
		{
			text = Algorithm.AngleMath.FormatDmsValue(X, Y, Z, true);
		}
		return text;
	}

	public Point3D(params double[] inputs)
	{
		// The flag is read both here and when formatting, so a point built under one setting and
		// printed under the other follows the other rule. With the flag set, fewer than three
		// inputs throws, and an empty array throws in either case.
		if (InterfaceClass.Preferences.DistanceFlag)
		{
			this.X = inputs[0];
			this.Y = inputs[1];
			this.Z = inputs[2];
			return;
		}
		this.X = inputs[0];
		this.Y = 0.0;
		this.Z = 0.0;
	}

	public double X;

	public double Y;

	public double Z;
}
