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
			l.loading = BallonBuilder.GuiText("Loading", 0.4f, 0.5f, "LOADING");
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
