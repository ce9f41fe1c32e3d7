/*
 * Preloads an AdMob interstitial when the object starts, so it can be shown later.
 */
using UnityEngine;
using admob;


public class ads_popup : MonoBehaviour{
    
    void Start()
    {
        admob.Admob.Instance().loadInterstitial("YOUR_INTERSTITIAL_AD_UNIT_ID");
    }

}
