// The Login scene as the editor would have built it: the main camera carries Login (Common.Downloader answers
// Camera.main with Receiver1/Receiver2), with its GUIStyles, the textures not loaded by the script, and privacytext.
using UnityEngine;

namespace Host
{
	static class LoginBuilder
	{
		public static void Build()
		{
			Login l = Make.Camera().AddComponent<Login>();
			l.LoginButton = Make.Style("LoginButton");
			l.TextField = Make.Style("TextField");
			l.ErrorText = Make.Style("ErrorText");
			l.DownloadingLesson = Make.Style("DownloadingLesson");
			l.WindowPopup = Make.Style("WindowPopup");
			l.NewLogo = Make.Tex("NewLogo");
			l.SignUpTex = Make.Tex("SignUpPad");
			l.CloseButton = Make.Tex("CloseButton");
			l.privacytext = Terms.privacytext;
		}
	}
}
