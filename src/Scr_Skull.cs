/*
 * Flings the skull with a random upward force, freezes it in place after one second, and destroys
 * it one second later.
 */
using UnityEngine;

public class Scr_Skull : MonoBehaviour {

	private Rigidbody2D rb2D;

	void Start () {
		rb2D = GetComponent<Rigidbody2D> ();
		Invoke ("stop", 1);
	   rb2D.AddRelativeForce (new Vector3 (Random.RandomRange (-150, 150), Random.RandomRange (300, 500), 0));

	}
	void stop()
	{
		rb2D.gravityScale = 0;
		rb2D.velocity = Vector3.zero;
		Invoke ("stop2", 1);

	}
	void stop2(){
		Destroy (gameObject);
	}

}
