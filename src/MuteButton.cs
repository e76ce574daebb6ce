/*
 * Toggles mixer and playlist muting, sets the button sprite from the mixer flag, and plays a drip
 * sound.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class MuteButton : MonoBehaviour {


	public void ToggleMute () {

		MasterAudio.MixerMuted = !MasterAudio.MixerMuted;
		// Inverted separately, so the two flags stay matched only if they start equal.
		MasterAudio.PlaylistsMuted = !MasterAudio.PlaylistsMuted;

		if (MasterAudio.MixerMuted) {
			GetComponent<UISprite>().spriteName = "20-SCREEN-IN-GAME_volume-Button_off";
			GetComponent<UIButton>().normalSprite = "20-SCREEN-IN-GAME_volume-Button_off";
		}
		else {
			GetComponent<UISprite>().spriteName = "20-SCREEN-IN-GAME_volume-Button";
			GetComponent<UIButton>().normalSprite = "20-SCREEN-IN-GAME_volume-Button";
		}

		GetComponent<UISprite>().MakePixelPerfect();

		MenuSystem.instance.PlayDripSound();
	}

}
