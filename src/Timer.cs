using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    private Text timerText; 
    float seconds = 30;
    
    // Use this for initialization
    void Start ()
    {
        //inserts text component to the script
        timerText = GetComponent<Text>();

    }

    // Update is called once per frame
    void Update ()
    {
        // Keeps counting down every frame. The clamp below holds it at zero.
        seconds -= Time.deltaTime;
        //nulls timer when it drops below 1
        if(seconds < 1f)
        {
            seconds = 0.0f;
        }
        //inserts the timer into the text with 2 decimal places
        timerText.text = "Time: " + seconds.ToString("00.00");
    }

    public void EndTurn()
    {
        //resets timer to 30seconds again after the turn ends.
        seconds = 30;
    }
}
