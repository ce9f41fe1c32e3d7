/*
 * Moves the object at a constant velocity and reverses its direction every interval seconds, so it
 * swings back and forth along one line.
 */
using UnityEngine;

public class MoveUpDown : MonoBehaviour {
  public Vector2 velocity = Vector2.up;
  public float interval = 1.5f;


  // Use this for initialization
  void Start () {
    InvokeRepeating("ChangeDir", interval, interval);
  }
  
  // Update is called once per frame
  void Update () {

    transform.position += (Vector3)velocity * Time.deltaTime;
  }


  void ChangeDir () {
    velocity = -velocity;

  }

}
