/*
 * Third-person camera that mouse X turns, placed behind and above the player after movement.
 */
using UnityEngine;

public class sc_camera2 : MonoBehaviour {
	public float distance = 4f;
	public float height = 2f;
	public float speed = 3f;
	[SerializeField]
	private sc_game script_game;

	void LateUpdate(){
		transform.eulerAngles += new Vector3(0, Input.GetAxis("Mouse X") * speed, 0);
		if( script_game.player ){
			transform.position = script_game.player.position + new Vector3(0, height, 0) - transform.forward * distance;
		};
	}
}
