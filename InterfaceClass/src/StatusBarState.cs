/// <summary>
/// Keeps status bar mode, visibility and tint as static state behind pairs of properties and Get
/// and Set methods that behave the same way. Each setter writes and applies only when the value
/// changes, so setting the same value again does nothing. A tint change runs ApplyTint before
/// ApplyState. The static constructor sets the tint to the default constant and applies both once
/// before first use. Mode starts at Unknown and visibility starts at false.
/// </summary>
internal class StatusBarState
{
	private const uint DefaultTint = 4278190080u;

	private static StatusBarState.StatusBarMode mode;

	private static uint tint;

	private static bool isVisible;

	static StatusBarState()
	{
		StatusBarState.tint = DefaultTint;
		StatusBarState.ApplyState();
		StatusBarState.ApplyTint();
	}

	public static StatusBarState.StatusBarMode Mode
	{
		get
		{
			return StatusBarState.mode;
		}
		set
		{
			if (StatusBarState.mode != value)
			{
				StatusBarState.mode = value;
				StatusBarState.ApplyState();
			}
		}
	}

	public static bool IsVisible
	{
		get
		{
			return StatusBarState.isVisible;
		}
		set
		{
			if (StatusBarState.isVisible != value)
			{
				StatusBarState.isVisible = value;
				StatusBarState.ApplyState();
			}
		}
	}

	public static uint Tint
	{
		get
		{
			return StatusBarState.tint;
		}
		set
		{
			if (StatusBarState.tint != value)
			{
				StatusBarState.tint = value;
				StatusBarState.ApplyTint();
				StatusBarState.ApplyState();
			}
		}
	}

	public static StatusBarState.StatusBarMode GetMode()
	{
		return StatusBarState.mode;
	}

	public static void SetMode(StatusBarState.StatusBarMode value)
	{
		if (StatusBarState.mode != value)
		{
			StatusBarState.mode = value;
			StatusBarState.ApplyState();
		}
	}

	public static bool GetIsVisible()
	{
		return StatusBarState.isVisible;
	}

	public static void SetIsVisible(bool value)
	{
		if (StatusBarState.isVisible != value)
		{
			StatusBarState.isVisible = value;
			StatusBarState.ApplyState();
		}
	}

	public static uint GetTint()
	{
		return StatusBarState.tint;
	}

	public static void SetTint(uint value)
	{
		if (StatusBarState.tint != value)
		{
			StatusBarState.tint = value;
			StatusBarState.ApplyTint();
			StatusBarState.ApplyState();
		}
	}

	private static void ApplyState()
	{
	}

	private static void ApplyTint()
	{
	}

	public enum StatusBarMode
	{
		Unknown = 0,
		Visible = 1,
		VisibleOverContent = 2,
		TranslucentOverContent = 3,
		Hidden = 4
	}
}
