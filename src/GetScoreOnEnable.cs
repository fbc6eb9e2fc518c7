/*
 * Each time this object is enabled, writes the score from GlobalVariables on the LevelController
 * into this object's Text. The references are looked up in Awake, which runs before OnEnable, so
 * they exist for the first enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetScoreOnEnable : MonoBehaviour
{
    private Text m_ScoreText;
    private GlobalVariables m_GlobalVariables;
    private GameObject m_LevelController;

    private void Awake()
    {
        m_LevelController = GameObject.FindGameObjectWithTag("LevelController");
        m_GlobalVariables = m_LevelController.GetComponent<GlobalVariables>();
        m_ScoreText = gameObject.GetComponent<Text>();
    }

    private void OnEnable()
    {
        m_ScoreText.text = m_GlobalVariables.score.ToString();
    }
}
