// The AutoDownloader scene: DataDownloader fetches lessons 4-6 on its own at Start; its TextMesh shows progress.
using UnityEngine;

namespace Host
{
	static class AutoDownloaderBuilder
	{
		public static void Build()
		{
			Make.Camera();
			DataDownloader d = Make.Obj("DataDownloader").AddComponent<DataDownloader>();
			d.aaa = Make.Obj("Progress", d.gameObject).AddComponent<TextMesh>();
			d.aaa.text = "";
		}
	}
}
