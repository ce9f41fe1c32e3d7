using UnityEngine;

public class html_adson : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Application.ExternalCall("onVideoAds", "onVideo");
    }
}
