/*
 * Requests an AdMob banner at the bottom centre of the screen when the object starts, tagged
 * "defaultBanner".
 */
using UnityEngine;
using admob;


public class ads_banner : MonoBehaviour
{

    public void Start()
    {
        admob.Admob.Instance().showBannerRelative("YOUR_BANNER_AD_UNIT_ID", admob.AdSize.BANNER, admob.AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
    }
}
