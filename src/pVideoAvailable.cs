/*
 * Each frame, its Button is clickable only while pAds reports a rewarded video; without pAds the
 * button is left as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class pVideoAvailable : MonoBehaviour
{
    void Update ()
    {
        if(pAds.ADS)
        {
            bool isRewarded = pAds.ADS.hasRewarded();
            Button butt = GetComponent<Button>();
            if(butt) butt.interactable = isRewarded;
        }
    }
}
