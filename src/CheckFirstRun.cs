/*
 * At start, hides this object unless the ActiveOnFirstRun component on the object tagged
 * LevelController reports a first run.
 */
using UnityEngine;

public class CheckFirstRun : MonoBehaviour
{
    [SerializeField]
    private GameObject m_LevelController;

    // Use this for initialization
    void Start ()
    {
        m_LevelController = GameObject.FindGameObjectWithTag("LevelController");
        ActiveOnFirstRun activeOnFirstRunScript = m_LevelController.GetComponent<ActiveOnFirstRun>();
        if (!activeOnFirstRunScript.IsFirstRun())
        {
            this.gameObject.SetActive(false);
        }
    }
}
