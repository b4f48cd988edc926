/*
 * Adds a component chosen by name at startup and sends back navigation to it. The Escape key, or a
 * rightward swipe that starts at the left edge, calls its OnBackClicked. Pausing the app saves its
 * record file when auto save is on. The static fields are shared state, and ScriptName must be set
 * before this object wakes. ClearFileList empties the open file popup and reopens the file panel,
 * but only when data backup is on.
 */
using System;
using System.Xml;
using UnityEngine;

public class GameManagerHelper : MonoBehaviour
{
	public static string ScriptName = string.Empty;

	public static int helpSpIndex = 0;

	public static string HelpUrl = string.Empty;

	public static bool isMonitorRightSlide = true;

	public static XmlNode node;

	public static int NodeIndex;

	public static string TypeNumber;

	private InterfaceClass.AutoSaveItem autoSaveItem;

	private InterfaceClass.ClickableItem clickableItem;

	private float edgeDivisor = 10f;

	private float maxVerticalOffset;

	private float quickSwipeTime = 0.1f;

	private bool swipeStarted;

	private Vector2 touchStart;

	private Vector2 touchCurrent;

	private float touchTime = 0f;

	private void Awake()
	{
		// Swipes that drift vertically by an eighth of the screen height or more are rejected; for
		// example a height of 800 gives 100.
		this.maxVerticalOffset = Screen.height / 8f;
		// A name that does not resolve to a type makes AddComponent fail. Each cast leaves its
		// field null when the component is not of that type, and that turns off the matching
		// behaviour.
		Component component = base.gameObject.AddComponent(Type.GetType(GameManagerHelper.ScriptName));
		this.autoSaveItem = (component as InterfaceClass.AutoSaveItem);
		this.clickableItem = (component as InterfaceClass.ClickableItem);
		GameManagerHelper.isMonitorRightSlide = true;
		// Drops the first 11 characters, so a 13-character name keeps its last two. A name shorter
		// than 11 throws.
		GameManagerHelper.TypeNumber = GameManagerHelper.ScriptName.Remove(0, 11);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && this.clickableItem != null)
		{
			this.clickableItem.OnBackClicked();
		}
	}

	private float ScreenWidth
	{
		get
		{
			return Screen.width;
		}
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused && this.autoSaveItem != null && InterfaceClass.Preferences.isAutoSave)
		{
			this.autoSaveItem.SaveRecordFile();
		}
	}

	public void ClearFileList()
	{
		Transform transform = GameObject.Find("_Canvas").transform;
		transform.Find("_TipsDialog").gameObject.SetActive(false);
		// Without a backup the user only sees a warning, and the popup entries are kept.
		if (!InterfaceClass.Preferences.isDataBackup)
		{
			new InterfaceClass.ToastMessage("please save current file first！", true);
			return;
		}
		Transform transform2 = transform.Find("_OpenFilePop/Mask");
		// Destroy is deferred to the end of the frame, so childCount stays the same during the
		// loop and every child is removed.
		for (int i = 0; i < transform2.childCount; i++)
		{
			UnityEngine.Object.Destroy(transform2.GetChild(i).gameObject);
		}
		transform.Find("_OpenFilePane/").gameObject.SetActive(true);
		InterfaceClass.FileManager.OpenPanel(InterfaceClass.FileManager.PanelKind.OpenFilesItemAutoSave);
	}

	public void ClearFileItems()
	{
		this.ClearFileList();
	}

	private void FixedUpdate()
	{
		if (GameManagerHelper.isMonitorRightSlide && this.IsRightSwipe() && this.clickableItem != null)
		{
			this.clickableItem.OnBackClicked();
		}
	}

	/// <summary>
	/// Tracks one finger across calls. A touch that begins in the left tenth of the screen arms the
	/// swipe, and Moved phases add up time. On release it counts as a right swipe if vertical drift
	/// stays under maxVerticalOffset and the finger moved right by at least a sixth of the width
	/// within quickSwipeTime, or by a third at any speed. For example, with width 1080, start below
	/// x 108 and travel 180 within 0.1 s, or 360 at any speed.
	/// </summary>
	private bool IsRightSwipe()
	{
		if (Input.touchCount == 1)
		{
			if (Input.touches[0].phase == TouchPhase.Began)
			{
				this.touchCurrent = Input.touches[0].position;
				if (this.touchCurrent.x < this.ScreenWidth / this.edgeDivisor)
				{
					this.swipeStarted = true;
				}
				// The start is recorded even outside the edge zone, but then swipeStarted stays
				// false and the release is ignored.
				this.touchStart = this.touchCurrent;
				this.touchTime = 0f;
			}
			if (Input.touches[0].phase == TouchPhase.Moved)
			{
				// Only frames in the Moved phase add time, so pauses in the Stationary phase do
				// not count against a quick swipe.
				this.touchTime += Time.deltaTime;
			}
			if (Input.touches[0].phase == TouchPhase.Ended)
			{
				if (this.swipeStarted)
				{
					this.swipeStarted = false;
					this.touchCurrent = Input.touches[0].position;
					if (Mathf.Abs(this.touchCurrent.y - this.touchStart.y) < this.maxVerticalOffset)
					{
						if (this.touchTime < this.quickSwipeTime && this.touchCurrent.x - this.touchStart.x >= this.ScreenWidth / 6f)
						{
							return true;
						}
						if (this.touchCurrent.x - this.touchStart.x >= this.ScreenWidth / 3f)
						{
							return true;
						}
					}
				}
				this.swipeStarted = false;
				this.touchTime = 0f;
			}
		}
		else
		{
			// Zero or several fingers cancel any swipe in progress.
			this.swipeStarted = false;
			this.touchTime = 0f;
		}
		return false;
	}
}
