/*
 * Wraps Unity input in static queries: tap and release tests, a held pointer position, key checks
 * and a tilt value from the accelerometer. Pointer queries reject positions over UI by raycasting
 * through the GraphicRaycaster of the instance registered in Start, so mouseOnUI returns false
 * until that instance exists. The gated variants also require the static touchEnable flag, while
 * the Raw variants ignore it. Each test looks at the first touch only and then falls back to the
 * left mouse button.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class TouchBtn : MonoBehaviour
{
	public static bool acceSpt;
	public static TouchBtn touchbtn;
	public static bool touchEnable;
	public EventSystem eventsystem;
	private GraphicRaycaster graphicRaycaster;

	private void Start()
	{
		TouchBtn.touchbtn = this;
		this.graphicRaycaster = base.GetComponent<GraphicRaycaster>();
		TouchBtn.acceSpt = SystemInfo.supportsAccelerometer;
	}

	public static bool rawTouchTest()
	{
		// The check y < Screen.height excludes presses above the screen. The release and position
		// tests instead exclude the top tenth, for example y >= 1728 on a screen 1920 pixels tall.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && !TouchBtn.mouseOnUI(Input.GetTouch(0).position) && Input.GetTouch(0).position.y < Screen.height)
		{
			return true;
		}
		if (Input.GetMouseButtonDown(0) && !TouchBtn.mouseOnUI(Input.mousePosition) && Input.mousePosition.y < Screen.height)
		{
			return true;
		}
		return false;
	}

	public static bool rawTouchUpTest()
	{
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && !TouchBtn.mouseOnUI(Input.GetTouch(0).position) && Input.GetTouch(0).position.y < Screen.height * 0.9f)
		{
			return true;
		}
		if (Input.GetMouseButtonUp(0) && !TouchBtn.mouseOnUI(Input.mousePosition) && Input.mousePosition.y < Screen.height * 0.9f)
		{
			return true;
		}
		return false;
	}

    public static bool getTouchPos(out Vector2 tp) {
        if (TouchBtn.touchEnable) {
            if (Input.touchCount > 0) {
                // A touch over UI or in the top tenth does not return false here; the code goes on
                // to the mouse check.
                if (!TouchBtn.mouseOnUI(Input.GetTouch(0).position)) {
                    Touch t = Input.GetTouch(0);
                    if (t.position.y < Screen.height * 0.9f) {
                        tp = t.position;
                        return true;
                    }
                }
            }
            if (Input.GetMouseButton(0)) {
                if (Input.mousePosition.y < Screen.height * 0.9f) {
                    tp = Input.mousePosition;
                    return true;
                }
            }
        }
        // tp is zero whenever the result is false.
        tp = Vector2.zero;
        return false;
    }

    public static bool rawMouseDownOutUI() {
		// Unlike the other tests, this one accepts either the left or the right button.
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
		{
			if (!TouchBtn.mouseOnUI(Input.mousePosition))
			{
				return true;
			}
		}
		return false;
	}

	public static bool mouseOnUI(Vector2 pos)
	{
		if (TouchBtn.touchbtn != null)
		{
			PointerEventData pointerEventData = new PointerEventData(TouchBtn.touchbtn.eventsystem);
			pointerEventData.pressPosition = pos;
			pointerEventData.position = pos;
			List<RaycastResult> list = new List<RaycastResult>();
			// Any hit on a graphic raycast target counts as being over UI.
			TouchBtn.touchbtn.graphicRaycaster.Raycast(pointerEventData, list);
			return list.Count > 0;
		}
		return false;
	}

	public static bool TouchUpTest()
	{
		return TouchBtn.touchEnable && TouchBtn.rawTouchUpTest();
	}

	public static bool TouchTest()
	{
		return TouchBtn.touchEnable && TouchBtn.rawTouchTest();
	}

	public static float AccePower()
	{
		if (TouchBtn.acceSpt && TouchBtn.touchEnable)
		{
			// Tilt under 0.25 g either way is a dead zone. Beyond it, the excess is divided by
			// 0.75, so a 1 g tilt maps to ±1. For example, x = -0.625 gives -0.5.
			float tilt = Mathf.Abs(Input.acceleration.x) - 0.25f;
			if (tilt > 0f)
			{
				return (Input.acceleration.x <= 0f) ? (-tilt / 0.75f) : (tilt / 0.75f);
			}
		}
		return 0f;
	}

	public static bool KeyBoard(KeyCode key)
	{
		return TouchBtn.touchEnable && TouchBtn.RawKeyBoard(key);
	}

	public static bool RawKeyBoard(KeyCode key)
	{
		return Input.GetKey(key);
	}

	public static bool RawKeyDown(KeyCode key)
	{
		return Input.GetKeyDown(key);
	}

	public static bool RawAnyKeyDown()
	{
		return Input.anyKeyDown;
	}
}
