/*
 * Shows or hides UI panels assigned in the inspector: single m_sebUIPanels entries by index, the
 * main menu info panel, and that panel's button.
 */
using UnityEngine;

public class InformationUIPanels : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_sebUIPanels = null;

    [SerializeField]
    private GameObject m_MainMenuInfoPanel = null;

    [SerializeField]
    private GameObject m_MainMenuInfoPanelButton = null;

    /// <summary>
    /// panelID indexes m_sebUIPanels directly, so it must lie in 0 to Length-1.
    /// </summary>
    public void DisplaySEBUIPanel(int panelID, bool display)
    {
        m_sebUIPanels[panelID].SetActive(display);
    }

    /// <summary>
    /// Only hiding is handled here. Passing false deactivates every panel in the array, while true
    /// does nothing.
    /// </summary>
    public void DisplaySEBUIPanel(bool display)
    {
        if (display == false)
        {
            for (int i = 0; i < m_sebUIPanels.Length; i++)
            {
                m_sebUIPanels[i].SetActive(display);
            }
        }
    }

    public void DisplayMainMenuInfoPanel(bool display)
    {
        m_MainMenuInfoPanel.SetActive(display);
    }

    public void DisplayMainMenuInfoPanelButton(bool display)
    {
        m_MainMenuInfoPanelButton.SetActive(display);
    }
}
