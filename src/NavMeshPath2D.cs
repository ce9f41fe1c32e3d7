/*
 * Holds a path's corner points in 2D together with its NavMesh status.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavMeshPath2D
{
  public Vector2[] corners;
  public NavMeshPathStatus status;
}
