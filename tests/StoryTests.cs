using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StoryTests
	{
		const string Demo = "label Message: YOU FINISHED THE DEMO! / CONGRATULATIONS! /  / IF YOU WANT MORE GET IT ON YOUR PHONE OR TABLET";

		/// <summary>Comes to the story page from a race, as S.ChangeScreen(S.screens.Story) leaves the screens.</summary>
		static string OpenStory(Session s, int introPoint)
		{
			S.introPoint = introPoint;
			S.Save();
			S.currentScreen = S.screens.Game;
			S.lastScreen = S.screens.Game;
			Engine.LoadScene("Story-final");
			return s.Run("wait 1", "show");
		}

		[Fact]
		public void J28_StoryPageAfterLevel13()
		{
			Session s = new Session();
			string shown = OpenStory(s, 2);
			Assert.Contains("scene Story-final", shown);
			Assert.Contains(Demo, shown);
			Assert.Contains("label Label: CONTINUE", shown);
			Assert.Equal(0, GameObject.Find("Points").transform.childCount);

			shown = s.Run("tap itunes", "tap gplay", "tap amazon");
			Assert.Contains("page parent.location.href='https://itunes.apple.com/us/app/3d-drag-race-rush/idYOUR_ITUNES_APP_ID'", shown);
			Assert.Contains("page parent.location.href='https://play.google.com/store/apps/details?id=YOUR_GOOGLE_PLAY_APP_ID'", shown);
			Assert.Contains("page parent.location.href='http://www.amazon.com/gp/mas/dl/android?p=YOUR_AMAZON_APP_ID'", shown);

			// The counter is clamped to 1 on the one-screen story, and CONTINUE at 1 only logs.
			shown = s.Run("tap Continue", "press Esc", "release Esc", "wait 1", "show");
			Assert.DoesNotContain("scene ", shown);
			Assert.Contains(Demo, shown);
			Assert.Equal(1, S.introPoint);
			Assert.Equal(0, s.Runner.Exceptions);
		}

		[Fact]
		public void SabotageWayInReachesTheLastScreenAtOnce()
		{
			// introPoint 0 becomes 1 = screens.Length, the boundary of Story's ">=" test: the final screen
			// whole, no dots, no "LET'S DO IT" page.
			Session s = new Session();
			string shown = OpenStory(s, 0);
			Assert.Contains(Demo, shown);
			Assert.Contains("label Label: CONTINUE", shown);
			Assert.Equal(0, GameObject.Find("Points").transform.childCount);
			Assert.Equal(1, S.introPoint);
			Assert.DoesNotContain("scene ", s.Run("tap Continue", "wait 1"));
			Assert.Equal(0, s.Runner.Exceptions);
		}
	}
}
