using UnityEngine;

namespace Player
{
	public static class MapScene
	{
		public static void Register()
		{
			Engine.RegisterScene("CitySelect-final", Build);
		}

		static void Build()
		{
		}
	}
}
