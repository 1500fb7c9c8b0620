/*
 * For its owner only, this adds PowerCreated and subtracts PowerUsed from the PowerBars total once
 * at start, then pops a "+PowerCreated" label every 10 seconds. HitByEMP takes PowerCreated away
 * for 20 seconds under a static effect, then restores it.
 */
using UnityEngine;
using System.Collections;

public class PowerGen : MonoBehaviour {



	public int PowerUsed;
	public int PowerCreated ; 
	public GameObject UIRoot ; 



	// Use this for initialization
	void Start () {

		UIRoot = GameObject.Find("UI Root") ; 

		if (gameObject.GetComponent<Health>().IsOwner) {
			UIRoot.GetComponent<PowerBars>().AddPower(PowerCreated);
			UIRoot.GetComponent<PowerBars>().SubPower(PowerUsed);
			InvokeRepeating ("TextPopup" , 0.0f , 10f); 
		}

	

	}


	public void HitByEMP(){
		StartCoroutine (PauseEnergyAndHealth() );
	}
	
	/// <summary>
	/// The static effect is parented so it follows this object, and the closing AddPower undoes the
	/// earlier SubPower, leaving the total where it was.
	/// </summary>
	IEnumerator PauseEnergyAndHealth () {
	
		GameObject staticElec = Instantiate(Resources.Load("EMPstatic")) as GameObject;
		staticElec.transform.parent = transform;
		staticElec.transform.position = transform.position;

		gameObject.GetComponent<HudTextRender> ().Text ("/?&!@{0#/", Color.red, 20f);
		UIRoot.GetComponent<PowerBars> ().SubPower (PowerCreated);
		yield return new WaitForSeconds (20f);
		
		gameObject.GetComponent<HudTextRender> ().Text ("+" + PowerCreated, Color.green, 2f);
		Destroy (staticElec);
		UIRoot.GetComponent<PowerBars> ().AddPower (PowerCreated);	
	}

	void TextPopup (){ //this is for timing purpose
		if (gameObject.GetComponent<HudTextRender>() != null) {
			gameObject.GetComponent<HudTextRender> ().Text ("+" + PowerCreated, Color.yellow, 2f);
		}
	}				
										


}
