/*
 * Destructible gate. Damage lowers health and pushes both gate halves; at zero it swaps in the
 * broken model, re-enables attacking in the fight script, clears sc_game.gate and destroys itself.
 * OnGUI draws a blue health bar over the gate while it stands.
 */
using UnityEngine;

public class sc_gate : MonoBehaviour {

	public Transform gate;
	public Transform gate_destoy;
	public Transform gate_0;
	public Transform gate_1;
	public Transform stop_ob;
	public int health = 1000;
	public int health_max = 1000;
	[SerializeField]
	Texture2D[] textures;
	[SerializeField]
	AudioSource sound_crush;
	[SerializeField]
	sc_game script_game;
	[SerializeField]
	sc_fight script_fight;
	// Use this for initialization
	void Start () {
		// The inspector health becomes the maximum, so the bar starts full.
		health_max = health;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Damage( int _power, Vector3 _direction ){
		health -= _power;
		// Each hit pushes both halves with 1000 times the direction, applied 5 units above the
		// gate's origin.
		gate_0.rigidbody.AddForceAtPosition(_direction*1000, transform.position+new Vector3(0, 5, 0));
		gate_1.rigidbody.AddForceAtPosition(_direction*1000, transform.position+new Vector3(0, 5, 0));
		if( health <= 0 ){
			tag = "Untagged";
			gate.gameObject.SetActive(false);
			gate_destoy.gameObject.SetActive(true);
			stop_ob.gameObject.SetActive(false);
			gate_destoy.audio.Play();
			// Unparenting keeps the broken model alive after this object is destroyed; it is
			// removed 5 seconds later.
			gate_destoy.parent = null;
      script_fight.can_attack = true;
			script_game.gate = null;
			Destroy(this);
			Destroy(gameObject);
			Destroy(gate_destoy.gameObject, 5);
		};
	}
	
	void OnGUI(){
		if( health > 0 ){
			Vector3 pos = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0, 2f, 0));
			Vector3 dist_cam = Camera.main.transform.InverseTransformPoint(transform.position + new Vector3(0, 2f, 0));
			float px = (Screen.width+Screen.height) / 30;
			if( dist_cam.z > 0 ){
				GUI.color = Color.white;
				GUI.DrawTexture( new Rect(pos.x - px/2, Screen.height - pos.y - px/5, px, px/10), textures[0] );
				GUI.color = Color.blue;
				// The fill width scales with the health fraction: 500 of 1000 health draws half of
				// px.
				GUI.DrawTexture( new Rect(pos.x - px/2, Screen.height - pos.y - px/5, px/health_max*health, px/10), textures[1] );
			};
		};
	}

}
