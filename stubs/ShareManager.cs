// Stand-in for the phone's share sheet: prints what it would hand the share sheet.
using UnityEngine;

public class ShareManager : MonoBehaviour
{
    public void OnShareClicked()
    {
        print("share sheet: https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
}
