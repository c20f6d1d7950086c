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
			sc_man_new man = hit.transform.root.GetComponent<sc_man_new>();
			if( man && ( !root || man.team != root.team ) ){
				man.Damage(power, hit.point - step);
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
