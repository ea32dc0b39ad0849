// The old Menu scene (MenuController draws its buttons with IMGUI): the main camera carries the script.
namespace Host
{
	static class MenuBuilder
	{
		public static void Build() { Make.Camera().AddComponent<MenuController>(); }
	}
}
