/*
 * Each time it is enabled, sets this element's anchored y to half the canvas root's height below
 * its anchor, plus 120.
 */
using UnityEngine;
using UnityEngine.UI;

public class CtrlInfo : MonoBehaviour
{
    public RectTransform canvasRoot;

    private void OnEnable()
    {
        Vector2 pos = GetComponent<RectTransform>().anchoredPosition;
        pos.y = -canvasRoot.sizeDelta.y * 0.5f + 120;
        GetComponent<RectTransform>().anchoredPosition = pos;
    }
}
