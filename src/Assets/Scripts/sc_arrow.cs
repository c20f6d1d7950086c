/*
 * Arrow that flies under gravity and checks each frame's path with a linecast. It damages the
 * first unit or siege engine of another team that it meets. It destroys itself on any hit or after
 * 10 seconds.
 */
using UnityEngine;

public class sc_arrow : MonoBehaviour {
	public sc_man_new root;
	public int power;
	public float speed = 65f;
	private Vector3 velocity;

	void Start(){
		velocity = transform.forward * speed;
		Destroy(gameObject, 10f);
	}

	void Update(){
		Vector3 step = velocity * Time.deltaTime;
		velocity += Physics.gravity * Time.deltaTime;
		RaycastHit hit;
		if( Physics.Linecast(transform.position, transform.position + step, out hit) ){
			transform.position = hit.point;
			sc_man_new man = hit.transform.root.GetComponent<sc_man_new>();
			sc_siege siege = hit.transform.root.GetComponent<sc_siege>();
			// With no root, every unit counts as an enemy. The point one step back gives Damage
			// the incoming direction for its shield check.
			if( man && ( !root || man.team != root.team ) ){
				man.Damage(power, hit.point - step, root);
			}else if( siege && ( !root || siege.team != root.team ) ){
				siege.health -= power;
				if( siege.health <= 0 ){
					siege.Destroy();
				};
			}else if( root && hit.transform.FindChild("point") ){
				root.script_game.HitTarget(root.transform, transform, hit.transform);
			};
			Destroy(gameObject);
		}else{
			transform.position += step;
			if( velocity != Vector3.zero ){
				transform.rotation = Quaternion.LookRotation(velocity);
			};
		};
	}
}
