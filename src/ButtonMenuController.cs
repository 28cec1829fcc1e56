/*
 * Hooks the attached tk2dButton press to ButtonPressed, which hands this button's minigame and
 * difficulty to the GameManager.
 */
using UnityEngine;
public class ButtonMenuController : MonoBehaviour {
	public tk2dButton button;
	public GameManager gameManager;
	public int miniGameId;
	public int difficulty;
	public bool activo = true;
	public virtual void Start() {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		button = (tk2dButton)this.GetComponent(typeof(tk2dButton));
		button.ButtonPressedEvent += ButtonInvokeAdapter.Adapt(ButtonPressed);
	}
	public virtual void ButtonPressed() {
		// Acts only when this button's id matches the globally selected minigame, and sends the
		// difficulty before the game id.
		if ((GameManager.selectedMiniGameId == miniGameId)) {
			gameManager.SendMessage("SetDifficulty", difficulty);
			gameManager.SendMessage("SetMiniGame", miniGameId);
		}
	}
	public virtual void SetGameAndDifficulty(int gameId, int diff) {
		miniGameId = gameId;
		difficulty = diff;
	}
}
