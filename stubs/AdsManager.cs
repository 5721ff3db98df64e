// Stand-in for the ad network's manager: prints each request an ad network would get. It shows no ads.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowBanner() { print("ads: show banner"); }
    public void HideBanner() { print("ads: hide banner"); }
    public void OnExitScreen() { print("ads: exit screen interstitial"); }
    public void OnSettingsScreen() { print("ads: settings screen interstitial"); }
    public void SetEvent(string _event) { print("ads: event " + _event); }
}
