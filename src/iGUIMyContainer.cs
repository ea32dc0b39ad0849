using UnityEngine;
using iGUI;
  
/// <summary>
/// Custom iGUI container that copies the "panel"/"window" style on creation and draws it as a box
/// behind its child items.
/// </summary>
public class iGUIMyContainer : iGUICustomContainer
{
	public GUIStyle style;
	
	
	
	public override void onCreate() {
		base.onCreate();
		style = iGUIElement.getCopyStyle("panel", "window");
	}
	
	
	protected override void beforeInitItems() {
	
	}
	protected override void afterInitItems() {
	}
	protected override void beforeDrawItems() {
		GUI.Box(this.rect, this.label, this.style);
	}
	protected override void afterDrawItems() {
	}
}
