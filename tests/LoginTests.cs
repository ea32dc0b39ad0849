// The Login scene's jobs: its builder from the host, driven through the engine and server stand-ins.
// Unlabelled buttons (their labels are in the pad textures) are taken by their place among the on-screen buttons:
// sign-up pad: 0 Facebook, 1 register, 2 guest, 3 terms, 4 privacy; registration: 0 close, 1 register, 2 terms,
// 3 privacy; login: 0 close, 1 log in, 2 Facebook, 3 terms, 4 privacy.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the Login scene through the shared harness and checks the messages shown, the scene
/// reached and the values saved in PlayerPrefs. Buttons are pressed by their index among the drawn
/// buttons, and fields are filled by position. Because the tests are in the xUnit "game"
/// collection, they run one at a time. Each test starts the scene afresh with
/// Harness.Start("Login"). Tests that need an existing account first make one with Harness.NewUser,
/// and LoginSignsInToGame signs such an account in with the password "secret".
/// </summary>
[Collection("game")]
public class LoginTests
{
	/// <summary>
	/// Index i counts the buttons drawn right now, so the same index is a different button on each
	/// pad. seconds is passed on to Harness.Click, and callers pass 0 where a later Until does the
	/// waiting.
	/// </summary>
	static void Button(int i, float seconds = 1) { Harness.Click(Harness.Controls("Button")[i].Rect, seconds); }
	/// <summary>
	/// The field count tells the pads apart: 4 on registration, 2 on login and 0 on the sign-up
	/// pad, as PanelsSlide checks.
	/// </summary>
	static int Fields() { return Harness.Controls("Field").Count; }
	static bool InGame() { return Harness.Until(() => Application.loadedLevelName == "Game"); }
	static bool Shows(string text) { return Harness.Until(() => Harness.Has(text)); }

	// Presses `button` and expects `message`, then lets it clear (after 5 s) before the next.
	static void Message(int button, string message)
	{
		Button(button, 0.5f);
		Assert.True(Harness.Has(message), "expected " + message);
		// The limit of 6 is just over the 5 s the message stays, so a message that never clears
		// fails here and does not leak into the next check.
		Assert.True(Harness.Until(() => !Harness.Has(message), 6));
	}

	[Fact]
	public void SavedDetailsSignInAutomatically()
	{
		Harness.SignIn();
		// A positive saved user id is what these tests take as a completed sign-in.
		Assert.True(PlayerPrefs.GetInt("PlayerUserID") > 0);
	}

	[Fact]
	public void WrongSavedPasswordShowsInvalidThenSignUp()
	{
		string email = Harness.NewUser();
		// The callback saves the new account's email with a wrong password, so the automatic
		// sign-in at start fails.
		Harness.Start("Login", () => Harness.Save(email, "wrong"));
		Assert.True(Shows("Login details are invalid"));
		// Right after the error the sign-up pad is not shown yet; it appears within 6 s, and the
		// scene stays Login.
		Assert.False(Harness.Has("Already a Member?"));
		Assert.True(Harness.Until(() => Harness.Has("Already a Member?"), 6));
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void RegisterValidationMessages()
	{
		Harness.Start("Login");
		Button(1);
		// The four registration fields are first name, username, email and password, in that
		// order.
		Assert.Equal(4, Fields());
		// Each fill clears one check, so the next press reports the next problem: first name,
		// username, email present, email form, password present, password length.
		Message(1, "Enter First Name");
		Harness.Fill(0, "Tess");
		Message(1, "Enter Username");
		Harness.Fill(1, "tess");
		Message(1, "Enter E-Mail Address");
		Harness.Fill(2, "tess");
		Message(1, "Enter Valid E-Mail");
		Harness.Fill(2, "@b.example");
		Message(1, "Enter Password");
		Harness.Fill(3, "abc");
		// "abc" is three characters long and is still rejected as too small.
		Message(1, "Password is too small");
		// A fresh scene starts with empty fields, and a username with a space is rejected before
		// the email is looked at.
		Harness.Start("Login");
		Button(1);
		Harness.Fill(0, "Tess");
		Harness.Fill(1, "te ss");
		Message(1, "Enter valid Username");
	}

	[Fact]
	public void RegisterTakenUserNameOrEmail()
	{
		// The username of a NewUser account is taken as the part of its email before '@'.
		string email = Harness.NewUser(), user = email.Split('@')[0];
		Harness.Start("Login");
		Button(1);
		// Putting x in front of the email keeps it unused, so only the username clashes; the
		// second attempt below does the reverse.
		Harness.Fill(0, "Tess"); Harness.Fill(1, user); Harness.Fill(2, "x" + email); Harness.Fill(3, "secret");
		Button(1, 0);
		Assert.True(Shows("User Name Already Exist"));
		Harness.Start("Login");
		Button(1);
		Harness.Fill(0, "Tess"); Harness.Fill(1, user + "x"); Harness.Fill(2, email); Harness.Fill(3, "secret");
		Button(1, 0);
		Assert.True(Shows("Email Already Exist"));
	}

	[Fact]
	public void RegisterSignsInToGame()
	{
		string u = Harness.NewName();
		Harness.Start("Login");
		Button(1);
		// A fresh name keeps both the username and the email unused.
		Harness.Fill(0, "Tess"); Harness.Fill(1, u); Harness.Fill(2, u + "@t.example"); Harness.Fill(3, "secret");
		Button(1, 0);
		Assert.True(Shows("Signing In"));
		Assert.True(InGame());
		// Signing in also saves lesson 1 into the data folder: its XML and the image 4.png.
		Assert.True(File.Exists(Path.Combine(Harness.Data, "lesson1", "lesson1.xml")));
		Assert.True(File.Exists(Path.Combine(Harness.Data, "lesson1", "images", "4.png")));
		Assert.Equal(u + "@t.example", PlayerPrefs.GetString("Email"));
		Assert.True(PlayerPrefs.GetInt("PlayerUserID") > 0);
	}

	[Fact]
	public void LoginValidationMessages()
	{
		Harness.Start("Login");
		// The login pad has two fields, email then password.
		Harness.Press("Already a Member?");
		Message(1, "Please Enter E-Mail Address");
		Harness.Fill(0, "tess");
		Message(1, "E-Mail address is not Valid");
		Harness.Fill(0, "@b.example");
		Message(1, "Please Enter Password");
	}

	[Fact]
	public void LoginWrongDetailsAreInvalid()
	{
		string email = Harness.NewUser();
		Harness.Start("Login");
		Harness.Press("Already a Member?");
		Harness.Fill(0, email); Harness.Fill(1, "wrong");
		Button(1, 0);
		Assert.True(Shows("Login details are invalid"));
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void LoginSignsInToGame()
	{
		string email = Harness.NewUser();
		Harness.Start("Login");
		Harness.Press("Already a Member?");
		Harness.Fill(0, email); Harness.Fill(1, "secret");
		Button(1, 0);
		Assert.True(InGame());
		Assert.Equal(email, PlayerPrefs.GetString("Email"));
	}

	[Fact]
	public void GuestSignsInToGame()
	{
		Harness.Start("Login");
		Button(2, 0);
		Assert.True(InGame());
		// A guest is given a generated email on the guest mail domain.
		Assert.EndsWith("@guest-mail.example", PlayerPrefs.GetString("Email"));
		Assert.True(PlayerPrefs.GetInt("PlayerUserID") > 0);
		// Each guest has a password of its own, and the saved one signs the guest in at the next start.
		string password = PlayerPrefs.GetString("Password");
		// Reloading Login with the guest's saved details reaches Game without a press.
		Engine.Load("Login");
		Assert.True(InGame());
		Harness.Start("Login");
		Button(2, 0);
		Assert.True(InGame());
		Assert.NotEqual(password, PlayerPrefs.GetString("Password"));
	}

	[Fact]
	public void FacebookSignsInAndIsRecognised()
	{
		Harness.Start("Login");
		Button(0, 0);
		Assert.True(InGame());
		Assert.Contains("FB API Data : Ann", Engine.Log);
		int id = PlayerPrefs.GetInt("PlayerUserID");
		Assert.True(id > 0);
		Harness.Start("Login");
		Harness.Press("Already a Member?");
		// On the login pad button 2 is Facebook. The same user id shows that the Facebook sign-in
		// found the account made above.
		Button(2, 0);
		Assert.True(InGame());
		Assert.Equal(id, PlayerPrefs.GetInt("PlayerUserID"));
		// Already signed in to Facebook, the login pad's and the sign-up pad's button read the last name too.
		Assert.Contains("FB API Data : playerann", Engine.Log);
		Harness.Start("Login");
		Button(0, 0);
		Assert.True(InGame());
		Assert.Contains("FB API Data : playerann", Engine.Log);
	}

	// Terms and privacy open from each pad and close with X.
	static void Windows(int terms)
	{
		// terms is the Terms button's index on the current pad, and Privacy is always the button
		// after it.
		Button(terms);
		Assert.True(Harness.Has("Terms & Conditions"));
		Harness.Press("X");
		Assert.False(Harness.Has("Terms & Conditions"));
		Button(terms + 1);
		Assert.True(Harness.Has("Privacy Policy"));
		Harness.Press("X");
		Assert.False(Harness.Has("Privacy Policy"));
	}

	[Fact]
	public void TermsAndPrivacyWindows()
	{
		Harness.Start("Login");
		// The Terms button is index 3 on the sign-up pad, 3 on the login pad and 2 on
		// registration.
		Windows(3);
		Harness.Press("Already a Member?");
		Windows(3);
		// "Not A Member?" moves from the login pad to registration.
		Harness.Press("Not A Member?");
		Windows(2);
	}

	[Fact]
	public void PanelsSlide()
	{
		Harness.Start("Login");
		Harness.Press("Already a Member?");
		Assert.Equal(2, Fields());
		Harness.Press("Not A Member?");
		Assert.Equal(4, Fields());
		Harness.Press("Already a Member?");
		Assert.Equal(2, Fields());
		// Close (button 0) on login returns to the sign-up pad with no fields. Its button 1 opens
		// registration again, and that pad's close goes back too.
		Button(0);
		Assert.Equal(0, Fields());
		Button(1);
		Assert.Equal(4, Fields());
		Button(0);
		Assert.Equal(0, Fields());
		Assert.True(Harness.Has("Already a Member?"));
	}
}
