/*
 * On each enable, shows a random entry from tips and sets its anchored Y to 120 minus canvasRoot's
 * height.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tips : MonoBehaviour {
	Text text;
	public RectTransform canvasRoot;
	public string[] tips;

	void Awake() {
		text = GetComponent<Text>();
	}

	void OnEnable() {
		Vector2 pos = GetComponent<RectTransform>().anchoredPosition;
		pos.y = -canvasRoot.sizeDelta.y + 120;
		GetComponent<RectTransform>().anchoredPosition = pos;
		if(text != null)
			text.text = tips[Random.Range(0, tips.Length)];
	}
}
