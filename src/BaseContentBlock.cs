/*
 * Base class for the list blocks. It tags its own object "Parent" so that ReInit can clear every
 * other object beneath it.
 */
using UnityEngine;

public class BaseContentBlock : MonoBehaviour
{
	public Vector2 cellSize;
	public int constraintCount;

	private void Awake(){
		gameObject.tag = "Parent";
	}

	public void ReInit()
	{
		// The returned array includes this object itself, and its "Parent" tag keeps it from being
		// destroyed.
		Transform[] objs = gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform obj in objs){
			if(obj.gameObject.tag != "Parent"){
				GameObject.Destroy(obj.gameObject);
			}
		}
	}
}
