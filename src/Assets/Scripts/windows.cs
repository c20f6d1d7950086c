using UnityEngine;

public class windows : MonoBehaviour {
	public Transform[] window;

	public void ActivateWindow( bool _active, int _index, int _time_scale, bool _weather, bool __camera ){
	}

	public void AddToInventory( int[] _objects ){
	}
}
