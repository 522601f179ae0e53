using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMgr : MonoBehaviour
{
	public static UIMgr UImgr;

	[NonSerialized]
	public List<Dialog> dialogs = new List<Dialog>();

	private void Awake()
	{
		UIMgr.UImgr = this;
		int num = 0;
		Transform transform;
		do
		{
			string str = "Dialog";
			int num2 = num++;
			string text = str + num2;
			transform = base.transform.Find(text);
			if (transform != null)
			{
				this.dialogs.Add(transform.GetComponent<Dialog>());
			}
		}
		while (transform != null);
	}

	private void Update()
	{
	}
}
