using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    public static FollowTarget instance;
    public Transform target;

    //Adding the variables
    private Vector3 velocity = Vector3.zero;
    public float smoothTime = 0.15f;

    public static FollowTarget In
    {
        get
        {
            return instance;
        }
    }

    void Start()
    {
        instance = this;
    }

    //LateUpdate is called after all Update functions have been called.
    void LateUpdate()
    {
        if (target == null)
            return;

        //Position of the target
        Vector3 point = target.position;

        //Keep the camera's own z position
        point.z = transform.position.z;

        //Interpolating between the camera's current position and it's destination position
        transform.position = Vector3.Lerp(transform.position, point, smoothTime);
    }
}
