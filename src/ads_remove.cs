/*
 * Removes the banner tagged "defaultBanner" as soon as the object starts.
 */
using UnityEngine;
using admob;


public class ads_remove : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        admob.Admob.Instance().removeBanner("defaultBanner");
    }
}
