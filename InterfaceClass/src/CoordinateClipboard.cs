/*
 * Holds the most recently copied coordinate and point as shared static state and mirrors each into
 * the system clipboard as text. Setting Coordinate or calling SetCoordinate stores the value and
 * then writes it as "(x,y)". Setting Point or calling SetLastPoint writes the point's ToString
 * text, so that text follows the distance preference in force at copy time. The getters only read
 * the stored fields and never look at the clipboard.
 */
using UnityEngine;

public static class CoordinateClipboard
{
	public static Algorithm.Coordinate LastCoordinate;

	public static Point3D LastPoint;

	public static Algorithm.Coordinate Coordinate
	{
		get
		{
			return CoordinateClipboard.LastCoordinate;
		}
		set
		{
			CoordinateClipboard.LastCoordinate = value;
			// Reads back through the Coordinate getter, so the text shows the value just stored;
			// for example x 3 and y 4 give "(3,4)".
			GUIUtility.systemCopyBuffer = string.Concat(new object[]
			{
				"(",
				CoordinateClipboard.Coordinate.x,
				",",
				CoordinateClipboard.Coordinate.y,
				")"
			});
		}
	}

	public static Point3D Point
	{
		get
		{
			return CoordinateClipboard.LastPoint;
		}
		set
		{
			CoordinateClipboard.LastPoint = value;
			// A null value is stored first and then throws here, so the field changes but the
			// clipboard does not.
			GUIUtility.systemCopyBuffer = CoordinateClipboard.LastPoint.ToString();
		}
	}

	public static Algorithm.Coordinate GetCoordinate()
	{
		return CoordinateClipboard.LastCoordinate;
	}

	public static void SetCoordinate(Algorithm.Coordinate value)
	{
		CoordinateClipboard.LastCoordinate = value;
		GUIUtility.systemCopyBuffer = string.Concat(new object[]
		{
			"(",
			CoordinateClipboard.Coordinate.x,
			",",
			CoordinateClipboard.Coordinate.y,
			")"
		});
	}

	public static Point3D GetPoint()
	{
		return CoordinateClipboard.LastPoint;
	}

	public static void SetLastPoint(Point3D value)
	{
		CoordinateClipboard.LastPoint = value;
		GUIUtility.systemCopyBuffer = CoordinateClipboard.LastPoint.ToString();
	}
}
