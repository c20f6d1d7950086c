using UnityEngine;

public class sc_arrow : MonoBehaviour {
	public sc_man_new root;
	public int power;
}
