using UnityEngine;

namespace Player
{
	public static class GarageScene
	{
		public static void Register()
		{
			Engine.RegisterScene("Garage-final", Build);
		}

		static void Build()
		{
		}
	}
}
