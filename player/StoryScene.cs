using UnityEngine;

namespace Player
{
	/// <summary>
	/// Story-final: "_Scripts" with Story, the character, the "Message" label, the "Continue" button with
	/// its label, "Points" (PointsStory with its "empty" and "selected" dot prefabs) and the store buttons
	/// "itunes", "gplay", "amazon".
	/// </summary>
	public static class StoryScene
	{
		public static void Register()
		{
			Engine.RegisterScene("Story-final", Build);
		}

		static void Build()
		{
			GameObject root = Player.Build.Obj("UI Root");
			Story story = Player.Build.Add<Story>("_Scripts");
			story.character = Player.Build.Sprite("Character", root, "character").gameObject;
			story.label = Player.Build.Label("Message", root).gameObject;
			story.button = Player.Build.Button("Continue", root, story, "ContinueToStory", "");
			story.points = Player.Build.Add<PointsStory>("Points", root);
			story.points.empty = Engine.Asset(() => Player.Build.Sprite("empty", null, "dot_empty").gameObject);
			story.points.selected = Engine.Asset(() => Player.Build.Sprite("selected", null, "dot_selected").gameObject);
			foreach (string store in new[] { "itunes", "gplay", "amazon" })
				Player.Build.Button(store, root, story, store);
		}
	}
}
