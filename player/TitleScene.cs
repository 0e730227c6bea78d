using UnityEngine;

namespace Player
{
	/// <summary>TitleScreen-final: the persistent game object (S, MusicHandler), "_Scripts", the buttons, Options and Bonus.</summary>
	public static class TitleScene
	{
		public static void Register()
		{
			Engine.RegisterScene("TitleScreen-final", Build);
		}

		static void Build()
		{
			GameObject game = Player.Build.Obj("_Game");
			game.AddComponent<S>();
			AudioSource music = Player.Build.Audio(game);
			MusicHandler handler = game.AddComponent<MusicHandler>();
			handler.regularMusic = Assets.Sound("music", 60);
			handler.winMusic = Assets.Sound("win", 5);
		}
	}
}
