// The Game scene (the hub) as the editor would have built it: the main camera carries Game (Common.Downloader answers
// Camera.main with Receiver1/Receiver2) and the AudioSource a tapped word plays on; a BackMusic source; every GUIStyle
// and texture field named after itself; the ten game icon styles (Wizard .. Hot Air Balloon, More Games, Unlock) and
// the six menu entries MenuButtonEvent handles, with their icons.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static class GameBuilder
	{
		public static void Build()
		{
			GameObject cam = Make.Camera();
			cam.AddComponent<AudioSource>();
			Game g = cam.AddComponent<Game>();
			Make.Named(g);
			g.BackMusic = Make.Obj("BackMusic", cam).AddComponent<AudioSource>();
			g.m_liststyleGameIcon = new List<GUIStyle>();
			foreach (string s in new string[] { "Wizard", "Balloon", "Ladder", "Kite", "Dynamite", "Grid", "Lemmings", "HotAirBalloon", "MoreGames", "Unlock" })
				g.m_liststyleGameIcon.Add(Make.Style(s, Make.Tex(s)));
			g.m_arrstrMenuName = new string[] { "Games", "Lessons", "Edit Profile", "Profile & Stats", "Settings", "Logout" };
			g.m_arrtexMenuIcon = new Texture2D[6];
			for (int i = 0; i < 6; i++)
				g.m_arrtexMenuIcon[i] = Make.Tex("Menu" + g.m_arrstrMenuName[i]);
		}
	}
}
