/*
 * Mutes or unmutes the attached audio source on request.
 */
using UnityEngine;

public class sc_weather : MonoBehaviour {
	public void StopSound( bool _stop ){
		audio.mute = _stop;
	}
}
