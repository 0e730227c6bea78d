using UnityEngine;

public class Countdown : MonoBehaviour {
	public PlayerControl player;
	public BotControl bot;
	public InputChecker hud;
	public HudHandler hudHandler;

	public void StartGame(){

		enabled = false; // this instance of Countdown
		player.StartRace();
		// Both cars start in the same call, so neither gets a frame's head start.
		bot.StartRace();
		hud.StartRace();
		transform.parent.animation.enabled = false;
		player.transform.FindChild("BodyContainer").SendMessage("BalanceOnStart");
		bot.transform.FindChild("BodyContainer").SendMessage("BalanceOnStart");
		// The HUD gear-up launches the player into first gear at the start.
		hudHandler.GearUp();
		player.transform.GetChild(0).SendMessage("BalanceOnStart");
		bot.transform.GetChild(0).SendMessage("BalanceOnStart");
		Destroy(gameObject); // which will destroy the countdown gameobject which will also destroy the script instance
	}
}
