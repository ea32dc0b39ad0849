// The old Test scene: the main camera carries SceneManager and the AudioSource a tapped row plays on.
using UnityEngine;

namespace Host
{
	static class TestBuilder
	{
		public static void Build()
		{
			GameObject cam = Make.Camera();
			cam.AddComponent<AudioSource>();
			cam.AddComponent<SceneManager>();
		}
	}
}
