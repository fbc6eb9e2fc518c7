/*
 * Destroys its GameObject once m_Timer seconds have counted down. The countdown starts in Start
 * when m_RunFromStart is set, or runs from the beginning if m_TimerRunning is ticked in the
 * inspector.
 */
using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
    [SerializeField]
    private float m_Timer = 0;

    [SerializeField]
    private bool m_TimerRunning;

    [SerializeField]
    private bool m_RunFromStart;

    private float m_TimeLeft;

    void Start ()
    {
        m_TimeLeft = m_Timer;

        if(m_RunFromStart == true)
        {
            TimerStart();
        }
        
	}

    void FixedUpdate ()
    {
        if(m_TimerRunning == true)
        {
            m_TimeLeft -= Time.deltaTime;

            // The test is strictly below zero, so a timer of 0 still destroys the object on the
            // first running physics step.
            if (m_TimeLeft < 0)
            {
                Destroy(this.gameObject);
            }

        }
	}

    private void TimerReset()
    {
        m_TimeLeft = m_Timer;
        m_TimerRunning = false;
    }

    private void TimerStart()
    {
        m_TimeLeft = m_Timer;
        m_TimerRunning = true;
    }

    private void TimerPaused(bool value)
    {
        m_TimerRunning = value;
    }

    /// <summary>
    /// Only the starting length changes. A countdown already running keeps its remaining time until
    /// it is restarted.
    /// </summary>
    public void TimerSet(float timeLeft)
    {
        m_Timer = timeLeft;
    }
}
