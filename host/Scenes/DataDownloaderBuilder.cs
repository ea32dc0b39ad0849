// The DataDownloader scene: an iGUIRoot with iGUICode_DataDownloader (checkboxes for lessons 4-6, the Download
// button, the progress bar) and DataDownLoader1 on its own object with a TextMesh listing the saved files.
using System.Collections.Generic;
using iGUI;
using UnityEngine;

namespace Host
{
	static class DataDownloaderBuilder
	{
		public static void Build()
		{
			Make.Camera();
			GameObject ui = Make.Obj("iGUIRoot");
			iGUICode_DataDownloader code = ui.AddComponent<iGUICode_DataDownloader>();
			iGUIRoot root = ui.AddComponent<iGUIRoot>();
			iGUICheckboxGroup boxes = root.addElement<iGUICheckboxGroup>("checkboxGroup1", new Rect(90, 150, 300, 180));
			boxes.options = new string[] { "Lesson 4", "Lesson 5", "Lesson 6" };
			boxes.values = new List<bool> { false, false, false };
			root.addElement<iGUIButton>("button1", new Rect(140, 380, 200, 60)).label = "Download";
			iGUIProgressBar bar = root.addElement<iGUIProgressBar>("progressBar1", new Rect(40, 480, 400, 40));
			DataDownLoader1 d = Make.Obj("Downloader").AddComponent<DataDownLoader1>();
			d.Checkbox = boxes;
			d.progressBar1 = bar;
			d.debugText = Make.Obj("DebugText", d.gameObject).AddComponent<TextMesh>();
			d.debugText.text = "";
			d.debugText.transform.position = new Vector3(-2.5f, -3, 0);
			code.MyDownloader = d;
		}
	}
}
