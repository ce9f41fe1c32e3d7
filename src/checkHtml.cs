/*
 * An empty component whose Start method does nothing at all.
 */
using UnityEngine;


public class checkHtml : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }
    
}
