using UnityEngine;

public class sc_siege : MonoBehaviour {
	public bool dinamic;
	public bool tower;
	public int team;
	public int health;

	public void Destroy(){
	}
}
