// Stand-in for the GUI library the game's scenes are built with: text sprites, buttons and
// toggles driven by pointer events, sliders, panels brought in by a panel manager, a scroll list,
// and the controller support's focus component. Written from the game's calls; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text = "";
}

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE
	}

	public INPUT_EVENT evt;

	public void Reset(int id)
	{
		evt = INPUT_EVENT.NO_CHANGE;
	}
}

// What buttons and toggles share: a PRESS then a RELEASE on an enabled control is a tap, which
// sends methodToInvoke to scriptWithMethodToInvoke (both set by the scene).
public class UIControl : MonoBehaviour
{
	public bool controlIsEnabled = true;
	public GameObject scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	private bool pressed;

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!controlIsEnabled)
		{
			pressed = false;
			return;
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			pressed = true;
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE && pressed)
		{
			pressed = false;
			OnTap();
		}
	}

	protected virtual void OnTap()
	{
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
		{
			scriptWithMethodToInvoke.SendMessage(methodToInvoke);
		}
	}
}

public class UIButton : UIControl
{
}

public class UIStateToggleBtn : UIControl
{
	private int stateNum;

	public int StateNum
	{
		get { return stateNum; }
	}

	public void SetToggleState(int state)
	{
		stateNum = state;
	}

	protected override void OnTap()
	{
		stateNum = stateNum == 0 ? 1 : 0;
		base.OnTap();
	}
}

public class UISlider : MonoBehaviour
{
	public float Value;
}

public class UIPanelBase : MonoBehaviour
{
	// The button the controller focus starts on when this panel comes in (set by the game).
	public UIButton XBoxButtonStartButton;
}

// Shows one of its child panels at a time.
public class UIPanelManager : MonoBehaviour
{
	public UIPanelBase CurrentPanel;

	public void BringIn(string panelName)
	{
		List<UIPanelBase> panels = new List<UIPanelBase>();
		UIPanelBase found = null;
		for (int i = 0; i < transform.childCount; i++)
		{
			UIPanelBase panel = transform.GetChild(i).GetComponent<UIPanelBase>();
			if (panel != null)
			{
				panels.Add(panel);
				if (found == null && panel.name == panelName)
				{
					found = panel;
				}
			}
		}
		if (found == null)
		{
			Debug.Log("UIPanelManager " + name + ": no panel named " + panelName);
			return;
		}
		foreach (UIPanelBase panel in panels)
		{
			panel.gameObject.SetActive(panel == found);
		}
		CurrentPanel = found;
	}
}

public interface IUIListObject
{
}

public class UIListItem : UIButton, IUIListObject
{
}

// The list's items are the list objects whose parent is the list's transform.
public class UIScrollList : MonoBehaviour
{
	public void RemoveItem(IUIListObject item, bool doDestroy)
	{
		Component part = item as Component;
		if (part == null || part.transform.parent != transform)
		{
			Debug.Log("UIScrollList " + name + ": not an item of this list");
			return;
		}
		part.transform.parent = null;
		if (doDestroy)
		{
			Destroy(part.gameObject);
		}
	}
}

// The controller support's focus: the button that console input currently points at.
public class UIControllerFocus : MonoBehaviour
{
	public UIButton ActiveButton;

	public void SetNewActiveButtonAndUseOverControl(UIButton button)
	{
		ActiveButton = button;
	}
}
