/*
 * Registers itself as the static UImgr instance and collects the Dialog components of children
 * named Dialog0, Dialog1 and so on.
 */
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
		int idx = 0;
		Transform dialog;
		do
		{
			// The search stops at the first missing index, so a gap such as a missing Dialog2
			// leaves every later dialog out of the list.
			dialog = base.transform.Find("Dialog" + idx++);
			if (dialog != null)
			{
				this.dialogs.Add(dialog.GetComponent<Dialog>());
			}
		}
		while (dialog != null);
	}

	private void Update()
	{
	}
}
