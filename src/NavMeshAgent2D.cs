/*
 * Walks its object over the 2D navmesh. Each frame, while the object is on the navmesh, it moves
 * toward destination at speed units per second and stops there. Warp puts the object at a point
 * at once; isOnNavMesh then tells whether that point is walkable.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavMeshAgent2D : MonoBehaviour
{
  public Vector2 destination;
  public float speed = 3.5f;

  public bool isOnNavMesh
  {
    get { return NavMesh.Contains(transform.position); }
  }

  public void Warp(Vector3 newPosition)
  {
    transform.position = newPosition;
  }

  // Until a destination is set, the agent stays where it is.
  void Start()
  {
    destination = transform.position;
  }

  void Update()
  {
    if (isOnNavMesh)
    {
      transform.position = Vector2.MoveTowards(transform.position, destination, speed * Time.deltaTime);
    }
  }
}
