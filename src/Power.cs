using UnityEngine;

public class Power : MonoBehaviour {


	public int PowerUsed ; 
	public GameObject UIRoot ; 


	// Use this for initialization
	void Start () {
		// Only the owner's copy charges PowerUsed, once, at start.
		if (gameObject.GetComponent<Health>().IsOwner) {
			UIRoot = GameObject.Find("UI Root");
			UIRoot.GetComponent<PowerBars>().SubPower(PowerUsed);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
