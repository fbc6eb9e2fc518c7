/*
 * LinkToWebsite passes websiteURL to Application.OpenURL to open it outside the game.
 */
using UnityEngine;

public class ExternalURL : MonoBehaviour
{
    public string websiteURL;

    public void LinkToWebsite()
    {
        Application.OpenURL(websiteURL);
    }  
}
