/*
 * Destroys its own game object as soon as it starts.
 */
using UnityEngine;


public class checkMoblie : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Destroy(gameObject);
    }
    
}
