// The Loading scene: LoadingMenu with its "LOADING" GUIText and the cloud prefab (a quad with CloudMover drifting
// right), spawned left of the view at heights in the upper half; Menu follows after loadingTime.
using UnityEngine;

namespace Host
{
	static class LoadingBuilder
	{
		public static void Build()
		{
			Make.Camera();
			LoadingMenu l = Make.Obj("LoadingMenu").AddComponent<LoadingMenu>();
			l.loading = Make.Obj("Loading").AddComponent<GUIText>();
			l.loading.text = "LOADING";
			l.loading.transform.position = new Vector3(0.4f, 0.5f, 0);
			l.loading.transform.localScale = Vector3.zero;
			GameObject cloud = Make.Obj("cloud");
			cloud.transform.position = new Vector3(0, 0, 1);
			cloud.transform.localScale = new Vector3(1.5f, 0.8f, 1);
			cloud.AddComponent<MeshRenderer>();
			cloud.AddComponent<BoxCollider>();
			cloud.AddComponent<CloudMover>().speed = 1.5f;
			l.cloud = Engine.Prefab(cloud);
			l.InstanceX = -4;
			l.minY = 0.5f;
			l.maxY = 4;
			l.loadingTime = 6;
		}
	}
}
