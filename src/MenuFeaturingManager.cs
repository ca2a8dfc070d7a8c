/*
 * Opens an external page with Application.OpenURL, building the URI by appending the given account
 * name, package identifier or app id to a fixed scheme prefix.
 */
using UnityEngine;

public class MenuFeaturingManager : MonoBehaviour {

	public void GoToTwitter(string accountName)
    {
        Application.OpenURL("http://twitter.com/" + accountName);
    }

    public void GoToPlayStore(string bundleIdentifier)
    {
        Application.OpenURL("market://details?id=" + bundleIdentifier);
    }

    public void GoToAppleStore(string applicationId)
    {
        Application.OpenURL("itms-apps://itunes.apple.com/app/id" + applicationId);
    }
}
