/*
 * Each frame, sets this object's local position to the normalized light direction, converted into
 * its own local axes and scaled per axis by Offset.
 */
using UnityEngine;

public class SpriteShadow : MonoBehaviour
{
	public Vector2 lightDir = Vector2.down;
	public Vector2 Offset = Vector2.one;
	void Start()
	{
		lightDir.Normalize();
	}
	
	// Update is called once per frame
	void Update()
	{
		transform.localPosition = transform.InverseTransformDirection( lightDir ) * Offset;
	}
}
