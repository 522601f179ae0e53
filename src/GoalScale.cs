/*
 * Loops this sprite's scale and colour from the from values to the to values, driven by a timer
 * advancing speed units per second.
 */
using UnityEngine;

public class GoalScale : MonoBehaviour {
	public Vector3 fromSize = Vector3.zero;
    public Vector3 ToSize = Vector3.zero;
    public Color fromColor = Color.white;
    public Color toColor = Color.white;
    public float speed = 1;

    SpriteRenderer sprite;
    float timer;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime * speed;
        // The timer snaps back to 0 instead of reversing, so each cycle restarts abruptly; with
        // speed 2 a cycle lasts half a second.
        if (timer > 1){
            timer = 0;
        }
        transform.localScale = Vector3.Lerp(fromSize, ToSize, timer);
        sprite.color = Color.Lerp(fromColor, toColor, timer);
	}
}
