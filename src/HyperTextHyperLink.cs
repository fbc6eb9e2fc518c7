/*
 * Opens a clicked HyperText link by using the link's Name as the URL.
 */
using UnityEngine;


public class HyperTextHyperLink : MonoBehaviour
{
    public void OnClick(Candlelight.UI.HyperText hyperText, Candlelight.UI.HyperText.LinkInfo info)
    {
        Application.OpenURL(info.Name);
    }
}
