using UnityEngine;

public class html_adsoff : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Application.ExternalCall("offVideoAds", "offVideo");
    }
}
