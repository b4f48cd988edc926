using System;

[Serializable]
public class Point3D
{
	public virtual string FormatPoint()
	{
		string text = "";
		if (InterfaceClass.Preferences.DistanceFlag)
		{
			if (CoordinateClipboard.Point.Y == 0.0 && CoordinateClipboard.Point.Z == 0.0)
			{
				text = Algorithm.AngleMath.FormatRoundedDefault(CoordinateClipboard.Point.X);
			}
			else
			{
				text = string.Concat(new object[]
				{
					CoordinateClipboard.Point.X,
					"_",
					CoordinateClipboard.Point.Y,
					"_",
					CoordinateClipboard.Point.Z,
					StringDecoder.can("k4Cz")
				});
			}
		}
		else
		{
			text = Algorithm.AngleMath.FormatDmsValue(CoordinateClipboard.Point.X, CoordinateClipboard.Point.Y, CoordinateClipboard.Point.Z, true);
		}
		return text;
	}

	public override string ToString()
	{
		string text = "";
		if (InterfaceClass.Preferences.DistanceFlag)
		{
			if (CoordinateClipboard.Point.Y == 0.0 && CoordinateClipboard.Point.Z == 0.0)
			{
				text = Algorithm.AngleMath.FormatRoundedDefault(CoordinateClipboard.Point.X);
			}
			else
			{
				text = string.Concat(new object[]
				{
					CoordinateClipboard.Point.X,
					"_",
					CoordinateClipboard.Point.Y,
					"_",
					CoordinateClipboard.Point.Z,
					StringDecoder.can("k4Cz")
				});
			}
		}
		else
		{
			text = Algorithm.AngleMath.FormatDmsValue(CoordinateClipboard.Point.X, CoordinateClipboard.Point.Y, CoordinateClipboard.Point.Z, true);
		}
		return text;
	}

	public Point3D(params double[] inputs)
	{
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
