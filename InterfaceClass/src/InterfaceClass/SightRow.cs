/*
 * Manages one selectable row in a list of levelling points, and the shared set of sight input
 * fields shown for whichever row is checked. A row wraps a Toggle, a label Text and an action
 * Button taken from a row GameObject. It owns an Algorithm.LevelPoint that is either built new for
 * a kind or read from an XML node. Checking a row saves and removes the previous LevelPointPanel
 * held in the static ActiveGroup, creates fresh inputs under the static ContentRoot and stores a
 * new panel as ActiveGroup. SetContentRoot must therefore run before any row is checked.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Algorithm;
using System.Linq;
using UnityEngine.SceneManagement;
namespace InterfaceClass
{
	public class SightRow
	{
		public static void SetContentRoot(Transform root)
		{
			SightRow.ContentRoot = root;
		}
		/// <summary>
		/// Clears ContentRoot, ActiveGroup and NameCounter but not GroupNumber, so input names
		/// built after a reset keep counting upward and do not reuse earlier group numbers.
		/// </summary>
		public static void ResetStatics()
		{
			SightRow.ContentRoot = null;
			SightRow.ActiveGroup = null;
			SightRow.NameCounter = 1;
		}
		/// <summary>
		/// Reads Preferences on every access, so a changed preference takes effect at the next
		/// RecalculateSlots or ResizeSights call.
		/// </summary>
		private int sightsCount
		{
			get
			{
				return Preferences.sightsCount;
			}
		}
		public static void SetActiveGroup(LevelPointPanel group)
		{
			SightRow.ActiveGroup = group;
		}
		public SightRow(int kind, GameObject rowObject)
		{
			this.PointKind = kind;
			this.Toggle = rowObject.GetComponent<Toggle>();
			this.Toggle.group = this.Toggle.transform.parent.GetComponent<ToggleGroup>();
			this.Label = rowObject.transform.Find(StringDecoder.dfr("")).GetComponent<Text>();
			this.ActionButton = rowObject.transform.Find(StringDecoder.dfr("")).GetComponent<Button>();
			this.ActionButton.onClick.AddListener(new UnityAction(this.OnActionClicked));
			this.RecalculateSlots();
			switch (kind)
			{
			case LevelTypes.OneSight:
				this.Point = new Algorithm.LevelPoint(this.sightsCount, StringDecoder.dfr("/E0uQQ=="));
				this.Label.text = StringDecoder.dfr("");
				// IsChecked is set together with the toggle so that later change events are
				// compared against the right starting state; the change listener is only attached
				// at the end of the constructor, so this assignment does not run OnToggleChanged.
				this.Toggle.isOn = (this.IsChecked = true);
				break;
			case LevelTypes.TwoSight:
			case LevelTypes.DifferenceHeight:
			{
				// Post-increment: with NameCounter at 1 the row is named the prefix plus "1" and
				// the counter moves to 2, and TwoSight and DifferenceHeight rows share the
				// sequence.
				string text = Preferences.levelPointPrefix + SightRow.NameCounter++;
				this.Point = new Algorithm.LevelPoint(this.sightsCount, text);
				this.Label.text = text;
				break;
			}
			case LevelTypes.PointConnect:
				this.Point = new Algorithm.LevelPoint(this.sightsCount, StringDecoder.dfr("/E0uQQ=="));
				this.Label.text = StringDecoder.dfr("");
				break;
			case LevelTypes.OneSiteElevation:
				this.Point = new Algorithm.LevelPoint(this.sightsCount, StringDecoder.dfr(""));
				this.Label.text = StringDecoder.dfr("");
				break;
			}
			this.Toggle.onValueChanged.AddListener(new UnityAction<bool>(this.OnToggleChanged));
		}
		public SightRow(XmlNode node, GameObject rowObject)
		{
			// Any missing attribute or unparsable number throws here, before the UI components are
			// wired, so no half-built row gets listeners.
			this.PointKind = int.Parse(node.Attributes[StringDecoder.dfs("pXlwZUluZGV4")].Value);
			this.Point = new Algorithm.LevelPoint(this.sightsCount, node.Attributes[StringDecoder.dfs("uEQ=")].Value);
			this.Point.distance = double.Parse(node.Attributes[StringDecoder.dfs("")].Value);
			this.Point.height = double.Parse(node.Attributes[StringDecoder.dfs("")].Value);
			// Fills only indexes 0 to sightsCount-1 of both arrays, reading one attribute per
			// index whose name is a fixed prefix with the index appended.
			for (int i = 0; i < this.sightsCount; i++)
			{
				this.Point.backSights[i] = double.Parse(node.Attributes[StringDecoder.dfs("") + i].Value);
				this.Point.foreSights[i] = double.Parse(node.Attributes[StringDecoder.dfs("") + i].Value);
			}
			this.Toggle = rowObject.GetComponent<Toggle>();
			this.Toggle.group = this.Toggle.transform.parent.GetComponent<ToggleGroup>();
			this.Label = rowObject.transform.Find(StringDecoder.dfs("")).GetComponent<Text>();
			this.ActionButton = rowObject.transform.Find(StringDecoder.dfs("")).GetComponent<Button>();
			this.ActionButton.onClick.AddListener(new UnityAction(this.OnActionClicked));
			this.RecalculateSlots();
			switch (this.PointKind)
			{
			case LevelTypes.OneSight:
				this.Label.text = this.Point.id + StringDecoder.dfs("++W3suefpQ==");
				this.Toggle.isOn = (this.IsChecked = true);
				break;
			case LevelTypes.TwoSight:
			case LevelTypes.DifferenceHeight:
				this.Label.text = this.Point.id;
				break;
			case LevelTypes.PointConnect:
			case LevelTypes.OneSiteElevation:
				this.Label.text = this.Point.id + StringDecoder.dfs("++W3suefpQ==");
				break;
			}
			this.Toggle.onValueChanged.AddListener(new UnityAction<bool>(this.OnToggleChanged));
		}
		/// <summary>
		/// Number of sight inputs a kind needs; with sightsCount 3 this gives OneSight 5, TwoSight
		/// 7, DifferenceHeight and PointConnect 3, OneSiteElevation 4. Unknown kinds keep the
		/// previous value.
		/// </summary>
		public void RecalculateSlots()
		{
			switch (this.PointKind)
			{
			case LevelTypes.OneSight:
				this.SightSlotCount = 2 + this.sightsCount;
				return;
			case LevelTypes.TwoSight:
				this.SightSlotCount = this.sightsCount * 2 + 1;
				return;
			case LevelTypes.DifferenceHeight:
			case LevelTypes.PointConnect:
				this.SightSlotCount = this.sightsCount;
				return;
			case LevelTypes.OneSiteElevation:
				this.SightSlotCount = 1 + this.sightsCount;
				return;
			default:
				return;
			}
		}
		private void OnToggleChanged(bool isOn)
		{
			// IsChecked holds the last state handled, so a notification that repeats it is ignored
			// and the panel is not rebuilt twice.
			if (this.Toggle.isOn == this.IsChecked)
			{
				return;
			}
			this.IsChecked = isOn;
			if (isOn)
			{
				if (SightRow.ActiveGroup != null)
				{
					// The old panel is saved and cleared before new inputs are created, so both
					// sets of inputs never sit under ContentRoot at once.
					SightRow.ActiveGroup.SaveAndRemoveRows();
				}
				this.RebuildSightRows();
				// Only TwoSight and DifferenceHeight rows, or any other kind, show the action
				// button while checked.
				if (this.PointKind == LevelTypes.OneSight || this.PointKind == LevelTypes.PointConnect || this.PointKind == LevelTypes.OneSiteElevation)
				{
					this.ActionButton.gameObject.SetActive(false);
					return;
				}
				this.ActionButton.gameObject.SetActive(true);
				return;
			}
			else
			{
				this.ActionButton.gameObject.SetActive(false);
				return;
			}
		}
		public void RebuildSightRows()
		{
			// Incremented before naming so each rebuild gets a new group number: group 3 with 5
			// slots names its inputs with 3 and the indexes 1 to 5.
			SightRow.GroupNumber++;
			this.RecalculateSlots();
			for (int i = 1; i <= this.SightSlotCount; i++)
			{
				SightRow.CreateSightInput().name = string.Concat(new object[]
				{
					StringDecoder.dfu(""),
					SightRow.GroupNumber,
					StringDecoder.dfu("eA=="),
					i
				});
			}
			// The panel is built after its inputs exist under ContentRoot, using the same slot
			// count.
			SightRow.SetActiveGroup(new LevelPointPanel(this.SightSlotCount, this, SightRow.ContentRoot));
			KeyboardManager.keyboardManager.createSelectedTransforms();
		}
		/// <summary>
		/// Resizes the sight arrays to sightsCount, keeping the first values and zero-filling the
		/// rest: old length 4 with sightsCount 2 keeps two values, old length 2 with sightsCount 4
		/// adds two zeros. Which arrays change depends on the kind.
		/// </summary>
		public void ResizeSights()
		{
			switch (this.PointKind)
			{
			case LevelTypes.OneSight:
			{
				double[] array = new double[this.sightsCount];
				for (int i = 0; i < this.Point.backSights.Length; i++)
				{
					if (i < this.sightsCount)
					{
						array[i] = this.Point.backSights[i];
					}
				}
				this.Point.backSights = array;
				return;
			}
			case LevelTypes.TwoSight:
			{
				double[] array = new double[this.sightsCount];
				for (int i = 0; i < this.Point.backSights.Length; i++)
				{
					if (i < this.sightsCount)
					{
						array[i] = this.Point.backSights[i];
					}
				}
				this.Point.backSights = array;
				array = new double[this.sightsCount];
				for (int i = 0; i < this.Point.foreSights.Length; i++)
				{
					if (i < this.sightsCount)
					{
						array[i] = this.Point.foreSights[i];
					}
				}
				this.Point.foreSights = array;
				return;
			}
			case LevelTypes.DifferenceHeight:
			case LevelTypes.PointConnect:
			case LevelTypes.OneSiteElevation:
			{
				double[] array = new double[this.sightsCount];
				for (int i = 0; i < this.Point.foreSights.Length; i++)
				{
					if (i < this.sightsCount)
					{
						array[i] = this.Point.foreSights[i];
					}
				}
				this.Point.foreSights = array;
				return;
			}
			default:
				return;
			}
		}
		private static GameObject CreateSightInput()
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(Resources.Load(StringDecoder.dft("")) as GameObject);
			SurveyHelpers.ApplyInputMode(gameObject.transform.Find(StringDecoder.dft("VG5wdXQ=")).GetComponent<InputField>(), StringDecoder.dft(""));
			// worldPositionStays false keeps the prefab's local layout under the content root.
			gameObject.transform.SetParent(SightRow.ContentRoot, false);
			return gameObject;
		}
		public void RemoveRow()
		{
			// Destroys the row GameObject the toggle came from; this SightRow object and its Point
			// remain.
			UnityEngine.Object.Destroy(this.Toggle.gameObject);
		}
		private void OnActionClicked()
		{
			ConfirmDialog dialog = new ConfirmDialog(true);
			dialog.Settitle(StringDecoder.dfv(""));
			dialog.show();
			ILevelSettingsHost host = GameObject.Find(StringDecoder.dfv("")).GetComponent<ILevelSettingsHost>();
			// Removal runs only when the dialog is confirmed, through the host component found on
			// a named scene object.
			dialog.addConfirmListener(new UnityAction(host.RemoveSelectedStation));
		}
		public int PointKind;
		public int SightSlotCount;
		/// <summary>
		/// Last toggle state handled by OnToggleChanged.
		/// </summary>
		public bool IsChecked;
		public Algorithm.LevelPoint Point;
		public Toggle Toggle;
		public Text Label;
		public Button ActionButton;
		public SightRow NextRow;
		/// <summary>
		/// Parent for the generated sight inputs; shared by all rows.
		/// </summary>
		public static Transform ContentRoot;
		public static int NameCounter = 1;
		public static int GroupNumber = 0;
		/// <summary>
		/// Panel for the currently checked row; replaced on every rebuild.
		/// </summary>
		public static LevelPointPanel ActiveGroup;
	}
}
