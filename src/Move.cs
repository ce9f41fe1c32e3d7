/*
 * While the left mouse button is held, sets the NavMeshAgent2D destination to the cursor's world
 * position.
 */
using UnityEngine;
using UnityEngine.AI;

public class Move : MonoBehaviour {
	

	
	void Update () {


		if (Input.GetMouseButton (0)) {
		var target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			GetComponent<NavMeshAgent2D>().destination = target;
			
		}
	
	
	}
}
