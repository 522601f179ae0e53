/*
 * A singleton that, when Shot is called, waits for the frame to finish rendering and reads the
 * whole screen into an RGB texture. It encodes the texture as PNG and writes it under `path` with
 * a name built from the current time.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Rendering;

public class ScreenShot : MonoBehaviour
{
	private void Awake()
	{
		ScreenShot.g_shot = this;
	}

	private IEnumerator DoScreenShot()
	{
		// Reading pixels must wait until rendering for the frame is complete.
		yield return new WaitForEndOfFrame(); 
		Rect area = new Rect(0f, 0f, Screen.width, Screen.height);
		Texture2D texture2D = new Texture2D((int)area.width, (int)area.height, TextureFormat.RGB24, false);
		texture2D.ReadPixels(area, 0, 0);
		texture2D.Apply();
		byte[] bytes = ImageConversion.EncodeToPNG(texture2D);
		Destroy(texture2D);
		DateTime now = DateTime.Now;
		// The fields are not padded. Two shots in the same second get the same name, and
		// File.Create replaces the earlier file.
		string fileName = string.Format("ScreenShot{0}{1}{2}{3}{4}{5}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
		FileStream fileStream = File.Create(this.path + "/" + fileName + ".png");
		fileStream.Write(bytes, 0, bytes.Length);
		fileStream.Close();
	}

	public void Shot()
	{
		base.StartCoroutine(this.DoScreenShot());
	}

	public static ScreenShot g_shot;

	public string path;

	public bool NoHideNikeName;
}
