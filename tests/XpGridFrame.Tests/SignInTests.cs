/*
 * Signs in, signs out and reads pages through the Browser helper, checking whether each request
 * ends on the frameset or is sent back to login.aspx. The assembly attribute makes xUnit run these
 * tests one at a time.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace XpGridFrame.Tests
{
	using System;
	using Xunit;

	/// <summary>
	/// Sign-in, sign-out and the menu that the frame's left side builds from xpGrid_Functions.
	/// </summary>
	public class SignInTests
	{
		[Fact]
		public void AdministratorLandsOnTheFrameset()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			Assert.EndsWith("/index.htm", browser.Url.AbsolutePath);
			Assert.Contains("src=\"Left.aspx\"", browser.Html);
			Assert.Contains("name=\"mainFrame\"", browser.Html);
		}

		[Fact]
		public void WrongPasswordOrEmptyNameStaysOnSignIn()
		{
			Browser browser = Browser.SignedIn("admin", "wrong");
			Assert.EndsWith("/login.aspx", browser.Url.AbsolutePath);
			browser = Browser.SignedIn("", "admin");
			Assert.EndsWith("/login.aspx", browser.Url.AbsolutePath);
			// After a failed sign-in, requesting the frameset directly must still end on
			// login.aspx, so no session was started.
			browser.Get("index.htm");
			Assert.EndsWith("/login.aspx", browser.Url.AbsolutePath);
		}

		[Fact]
		public void LogOutAsksForSignInAgain()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			browser.Get("LogOut.aspx");
			Assert.EndsWith("/login.aspx", browser.Url.AbsolutePath);
			// Left.aspx also redirecting shows sign-out ends access to the frame's pages, not just
			// to the current one.
			browser.Get("Left.aspx");
			Assert.EndsWith("/login.aspx", browser.Url.AbsolutePath);
		}

		[Fact]
		public void LeftShowsTheMenuFromTheFunctions()
		{
			Browser browser = Browser.SignedIn("admin", "admin");
			string html = browser.Get("Left.aspx");
			// Group names are expected as table cell text, and each item's target as a link
			// attribute.
			Assert.Contains(">测试</td>", html);
			Assert.Contains(">系统管理</td>", html);
			Assert.Contains("link='TestGrid.aspx'", html);
			Assert.Contains(" 表结构 ", html);
			Assert.Contains("link='Admin/EditDbStruct/Default.aspx'", html);
		}
	}
}
