/*
 * Keeps the latest woken instance as a static singleton and answers whether an object's position
 * lies inside an axis-aligned cube around the white zone (half-size 0.4) or the black zone
 * (half-size 1.2). A zone that is not assigned never reports a hit.
 */
using UnityEngine;


public class ZoneController : MonoBehaviour {
	
	public GameObject whiteZone;
	public GameObject blackZone;

	private float whiteRange = 0.4f;
	private float blackRange = 1.2f;
	
	private static ZoneController inst;
	
	public static ZoneController Inst {
		get {
			return inst;
		}
		private set {
			inst = value;
		}
	}
	
	/// <summary>
	/// The instance is the scene's live object, set when it wakes.
	/// </summary>
	void Awake(){
		ZoneController.Inst = this;
	}
	
	void Start () {
		
	}
	
	public bool IsHitWhiteZone(GameObject air){
		if (whiteZone == null)
			return false;
		return IsHit (air, whiteZone, whiteRange);
	}
	
	public bool IsHitBlackZone(GameObject air){
		if (blackZone == null)
			return false;
		return IsHit (air, blackZone, blackRange);
	}
	
	/// <summary>
	/// Bounds are inclusive on all three axes. With the zone at the origin and range 1.2, a
	/// position of (1.2, 0, -0.5) is a hit, and (1.3, 0, 0) is not.
	/// </summary>
	private bool IsHit(GameObject air, GameObject zone, float range){
		Vector3 curAir = air.transform.position;
		Vector3 curZone = zone.transform.position;
		
		if (
			curAir.x >= curZone.x - range && curAir.x <= curZone.x + range &&
			curAir.y >= curZone.y - range && curAir.y <= curZone.y + range &&
			curAir.z >= curZone.z - range && curAir.z <= curZone.z + range
			)
			return true;
		
		return false;
	}
	
}
