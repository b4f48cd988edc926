/*
 * Overwrites the item labels of an opened dropdown list with the strings in optionsHelpsStr. A
 * pointer release schedules loadHelpStrs 0.1 seconds later, so the list exists when the labels are
 * written. SetOptions and SetHelpOptions both only replace that array.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropdownCtrl : MonoBehaviour, IPointerUpHandler, IEventSystemHandler
{
	public string[] optionsHelpsStr;

	public void SetOptions(string[] options)
	{
		this.optionsHelpsStr = options;
	}

	public void SetHelpOptions(string[] options)
	{
		this.optionsHelpsStr = options;
	}

	private void loadHelpStrs()
	{
		Transform transform = base.transform.Find("Dropdown List/Viewport/Content");
		// Returns quietly when the list is not open yet, and nothing is written.
		if (transform == null)
		{
			return;
		}
		for (int i = 0; i < this.optionsHelpsStr.Length; i++)
		{
			// Child 0 is skipped, so string i goes to child i+1; for example three strings fill
			// children 1 to 3. A null array or more strings than items throws.
			transform.GetChild(i + 1).Find("Item Label").GetComponent<Text>().text = this.optionsHelpsStr[i];
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		base.Invoke("loadHelpStrs", 0.1f);
	}

	public void OnPointerUpDelayed(PointerEventData eventData)
	{
		base.Invoke("loadHelpStrs", 0.1f);
	}
}
