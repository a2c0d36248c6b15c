/*
 * Keeps one music source alive across scene loads. After each load it stops the music if a player
 * bike object is in the scene and otherwise starts it looping.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour {
	
	public void Awake() {
		DontDestroyOnLoad(transform.gameObject);
	}
	
	// don't call this until you're ready to play music!
	public void PlayMusic() {
		if(!audio.isPlaying) {
			audio.loop = true;
			audio.Play();
		}
	}
	
	public void StopMusic() {
		audio.Stop();
	}
	
	void OnLevelWasLoaded(int level) {
		
		GameObject player = GameObject.Find( "a_player_Bike" );
		if( player ) {
			StopMusic();
		} else {
			PlayMusic();
		}
		
	}
	
}
