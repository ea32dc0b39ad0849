using UnityEngine;
using iGUI; 
  
public class iGUIMyTile : iGUICustomElement
{
	
	public Texture texture;
	

	/// <summary>
	/// With a repeating wrap mode, UVs above 1 repeat the texture at its pixel size; e.g. a
	/// 200-wide rect over a 64-wide texture repeats it 3.125 times.
	/// </summary>
	protected override void customDraw ()
	{
		if (texture!=null) 
		{
			GUI.DrawTextureWithTexCoords(rect, texture, new Rect(0f,0f, rect.width/texture.width, rect.height/texture.height));
		}
	}
}
