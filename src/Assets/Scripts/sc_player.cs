using UnityEngine;

public class sc_player : MonoBehaviour {
	public Transform player;
	public int stamina;

	public void SetPlayer( Transform _player ){
		player = _player;
	}

	public void AddStamina( int _stamina ){
	}

	public void AddExperience( int _num ){
	}

	public void PlayerDeath(){
	}

	public void ResetPlayer(){
	}

	public void AddMedicament( int _percent, bool _at_once ){
	}
}
