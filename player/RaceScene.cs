using UnityEngine;

namespace Player
{
	public static class RaceScene
	{
		public static void Register()
		{
			for (int n = 1; n <= 3; n++) Engine.RegisterScene("World" + n + "-final", Build);
		}

		static void Build()
		{
		}
	}
}
