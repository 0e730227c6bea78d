using UnityEngine;

namespace Player
{
	public static class DealerScene
	{
		public static void Register()
		{
			Engine.RegisterScene("Dealer-final", Build);
		}

		static void Build()
		{
		}
	}
}
