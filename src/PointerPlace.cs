/*
 * Each frame this positions a build preview under a pointer object and decides whether building is
 * allowed there. It first measures the distance to MyCapitalTower: at 75 units or more, building
 * is off, the placement cloud turns red and the "cannot place" marker shows. Within range it
 * sphere-casts straight down. A hit on an object named "GroundPeice" snaps the ghost to the hit
 * point; any other hit is checked against a fixed table of ghost and target name pairs that sets
 * CanReallyPlace. The ghost shown or hidden is always the one held by the PointerPlace on the main
 * camera's "PlacementExact" child.
 */
using UnityEngine;

public class PointerPlace : MonoBehaviour {

	/// <summary>
	/// Result of the latest downward sphere cast; only meaningful on frames where the cast hits
	/// something.
	/// </summary>
	public RaycastHit hit ;

	public GameObject PlacementCloud;

	public Transform ContactTransform ;

	public GameObject MyCapitalTower ;

	/// <summary>
	/// Distance from this pointer to MyCapitalTower, recomputed every frame; 75 or more blocks
	/// building.
	/// </summary>
	public float CurrentDistance;

	public GameObject GhostObject;

	public GameObject CannotPlaceHere;

	public GameObject PlacementIconArea;

	/// <summary>
	/// Height added above the hit point when placing the ghost; the placement cloud itself stays on
	/// the hit point.
	/// </summary>
	public float IncreaseY;

	/// <summary>
	/// Last spot the ghost was snapped to; it keeps its old value on frames where placement is
	/// refused.
	/// </summary>
	public Vector3 CurrentGhostLocation;

	/// <summary>
	/// True only while the pointer is under 75 units from MyCapitalTower; it gates the sphere cast.
	/// </summary>
	public bool CanBuild;

	/// <summary>
	/// Set by the name-pair table for non-ground hits; ground hits leave it unchanged.
	/// </summary>
	public bool CanReallyPlace ; 


	/// <summary>
	/// Radius of the sphere swept down the cast, so a larger value hits anything within that
	/// distance of the ray.
	/// </summary>
	public float BuildingWidth = 1;

	void Start(){
		// Hidden at start; from the first Update on it is shown or hidden each frame.
		NGUITools.SetActive(CannotPlaceHere , false);
	}


	void Update () {

	
			// This transform's local down in world space; the debug ray draws the same 200-unit
			// path the sphere cast uses.
			Vector3 direction =  transform.TransformDirection(Vector3.down);

			//render out the ray
			Debug.DrawRay(transform.position, direction * 200, Color.red);

			

		CurrentDistance = Vector3.Distance(gameObject.transform.position , MyCapitalTower.transform.position);



		// Example: a distance of 80 takes this branch and sets CanBuild false; 74.9 takes the else
		// branch.
		if (CurrentDistance >= 75) {

			PlacementCloud.GetComponent<ParticleSystem>().startColor = Color.red;
			NGUITools.SetActive(PlacementIconArea , false);
			// Only the renderer is turned off; the ghost object itself stays active.
			Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject.GetComponent<Renderer>().enabled = false;
			NGUITools.SetActive(CannotPlaceHere , true);
				HideChildren();
			CanBuild = false;
		}else {
			// The cloud is reset to white on every in-range frame, so a red cloud set in the
			// refused branch below lasts only while that branch keeps being reached.
			PlacementCloud.GetComponent<ParticleSystem> ().startColor = Color.white;
			NGUITools.SetActive (PlacementIconArea, true);
			Camera.main.transform.FindChild ("PlacementExact").gameObject.GetComponent<PointerPlace> ().GhostObject.GetComponent<Renderer> ().enabled = true;
			NGUITools.SetActive (CannotPlaceHere, false);
			CanBuild = true;
			// In both branches every child under GhostObject is destroyed each frame.
			HideChildren ();
		}




			//spherecast
			if (CanBuild && Physics.SphereCast (transform.position, BuildingWidth, direction, out hit, 200)) {

			//logic for colliding into ground and check if place
			//case Ground
			if (hit.collider.gameObject.name == "GroundPeice") {
				// Ground hits are accepted whichever ghost is active; z is forced to 0 so cloud
				// and ghost stay on the z = 0 plane.
				PlacementCloud.SetActive(true);
				PlacementCloud.transform.position = new Vector3(hit.point.x , hit.point.y , 0);
				
				// Example: a hit at (3, 2, 5) with IncreaseY 1.5 puts the ghost at (3, 3.5, 0) and
				// the cloud at (3, 2, 0).
				CurrentGhostLocation = new Vector3 (hit.point.x, hit.point.y + IncreaseY, 0); 
				GhostObject.transform.position = CurrentGhostLocation;
				Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject.SetActive(true);
				NGUITools.SetActive(PlacementIconArea , true);
				NGUITools.SetActive(CannotPlaceHere , false);
				
			}else {
				// Names are compared exactly, including the "(Clone)" suffix Unity gives
				// instantiated objects, so a renamed prefab falls through to false. Example:
				// "ghost-Cannon(Clone)" over "RebarHori(Clone)" is accepted, but over
				// "RebarVert(Clone)" no pair matches.
				if (GhostObject.name == "ghost-Missile(Clone)"  && hit.transform.name == "LaunchPad(Clone)"  ){
					CanReallyPlace = true ;
				}else if (GhostObject.name == "ghost-AirPlane(Clone)"  && hit.transform.name == "LaunchPad(Clone)"  ){
					CanReallyPlace = true ;

				}else if ( GhostObject.name == "ghost-Missile2(Clone)"  && hit.transform.name == "LaunchPad(Clone)"  ){
					CanReallyPlace = true ;

				}else if ( GhostObject.name == "ghost-Jet(Clone)"  && hit.transform.name == "LaunchPad(Clone)"  ){
					CanReallyPlace = true ;

				}else if ( GhostObject.name == "ghost-RebarVert(Clone)" && hit.transform.name == "RebarVert(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-RebarHori(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-RebarHori(Clone)" && hit.transform.name == "RebarVert(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-RebarVert(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-Cannon(Clone)" && hit.transform.name == "RebarHori(Clone)" ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-TallCannon(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-MoneyGenerator(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-AntiAirCannon(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-LaunchPad(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-powerplant(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-Laser(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-Battlelab(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-HealthRegen(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-ShieldBuilding(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-NukePowerGen(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-HeavyMoneyGen(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-LaunchPad(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-ComTower(Clone)" && hit.transform.name == "RebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-ComTower(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-HeavyRebarHori(Clone)" && hit.transform.name == "HeavyRebarVert(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-HeavyRebarHori(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-HeavyRebarVert(Clone)" && hit.transform.name == "HeavyRebarVert(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-RebarHori(Clone)" && hit.transform.name == "HeavyRebarVert(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-RebarVert(Clone)" && hit.transform.name == "HeavyRebarVert(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-RebarVert(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-Cannon(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)" ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-TallCannon(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-MoneyGenerator(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-AntiAirCannon(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-powerplant(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-Laser(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-Battlelab(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-HealthRegen(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-ShieldBuilding(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-NukePowerGen(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-HeavyMoneyGen(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else if ( GhostObject.name == "ghost-LaunchPad(Clone)" && hit.transform.name == "HeavyRebarHori(Clone)"  ){
					CanReallyPlace = true ;
				}else {
					// Any ghost and target pair not listed above ends here.
					CanReallyPlace = false ;
				}


				// Same snapping as the ground case, plus destroying the ghost's children.
				if (CanReallyPlace){
					PlacementCloud.SetActive(true);
					PlacementCloud.transform.position = new Vector3(hit.point.x , hit.point.y , 0);
					
					CurrentGhostLocation = new Vector3 (hit.point.x, hit.point.y + IncreaseY, 0); 
					GhostObject.transform.position = CurrentGhostLocation;
					Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject.SetActive(true);
					DisableParticles();
					NGUITools.SetActive(PlacementIconArea , true);
					NGUITools.SetActive(CannotPlaceHere , false);
				}else {
					// Refused: the cloud shows red at the hit point and the ghost is hidden
					// without being moved, so CurrentGhostLocation keeps the last accepted spot.
					DisableParticles();
					PlacementCloud.GetComponent<ParticleSystem>().startColor = Color.red;
					PlacementCloud.SetActive(true);
					PlacementCloud.transform.position = new Vector3(hit.point.x , hit.point.y , 0);

					Camera.main.transform.FindChild("PlacementExact").gameObject.GetComponent<PointerPlace>().GhostObject.SetActive(false);
					NGUITools.SetActive(PlacementIconArea , false);
					NGUITools.SetActive(CannotPlaceHere , true);

				}

			}

		}	
	}


	/// <summary>
	/// Unity defers Destroy to the end of the frame, so the loop still visits each child while
	/// destroying it.
	/// </summary>
	public void DisableParticles(){

		foreach (Transform child in GhostObject.transform) {

			Destroy(child.gameObject);
		}
	}



	public void HideChildren(){
		foreach (Transform child in GhostObject.transform) {
			
			Destroy(child.gameObject);
		
		}
	}
	
}
