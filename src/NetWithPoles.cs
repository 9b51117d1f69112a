/*
 * Has empty Start and Update, adding no behaviour.
 */
using UnityEngine;

public class NetWithPoles : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
