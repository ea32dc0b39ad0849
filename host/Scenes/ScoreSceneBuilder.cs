// Builds the ScoreScene (plays the editor's part for ScoreSceneController): the controller with its
// styles and textures, the congratulation and score texts, and the cloud prefab.
using UnityEngine;

namespace Host
{
	static class ScoreSceneBuilder
	{
		public static void Build()
		{
			Make.Camera();
			GameObject go = Make.Obj("ScoreSceneController");
			go.AddComponent<AudioSource>();
			ScoreSceneController c = go.AddComponent<ScoreSceneController>();
			Make.Named(c);
			c.Correct = new System.Collections.Generic.List<int>();
			c.congratText = Make.Obj("congratText").AddComponent<GUIText>();
			c.scoreText = Make.Obj("scoreText").AddComponent<GUIText>();
			c.scoreText.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "LevelUp" };
			GameObject cloud = Make.Obj("cloud");
			cloud.transform.position = new Vector3(0, 0, 1);
			cloud.AddComponent<CloudMover>();
			c.cloud = Engine.Prefab(cloud);
		}
	}
}
