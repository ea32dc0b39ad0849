// The old Master scene (current / mastered word lists): the main camera carries MasterScene.
namespace Host
{
	static class MasterBuilder
	{
		public static void Build() { Make.Camera().AddComponent<MasterScene>(); }
	}
}
