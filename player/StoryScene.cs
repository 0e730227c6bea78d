using UnityEngine;

namespace Player
{
	public static class StoryScene
	{
		public static void Register()
		{
			Engine.RegisterScene("Story-final", Build);
		}

		static void Build()
		{
		}
	}
}
