/*
 * Scrolls a credits panel upward at speed units per second once CreditsPage sets creditsRoll, and
 * pauses while the left mouse button is held. LeaveCredits stops scrolling and restores the height
 * recorded in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditScript : MonoBehaviour
{
    private RectTransform rectTransform;
    private float startingPositionY;
    private bool creditsRoll;
    public float speed;  
    private float posY;

    // Use this for initialization
	void Start ()
    {
        rectTransform = gameObject.GetComponent<RectTransform>();
        startingPositionY = transform.position.y;
	}
	
	// Update is called once per frame
	void Update ()
    {

        if(!Input.GetMouseButton(0))
        {
            // Scrolling stops once the world y position reaches the rect's height. For example,
            // with a height of 800 the panel keeps rising until y is 800.
            if ((-transform.position.y) + rectTransform.rect.height > 0 && creditsRoll == true)
            {
                transform.position = new Vector2(transform.position.x, transform.position.y + speed * Time.deltaTime);
                
            }
        }
	}

    public void CreditsPage()
    {
        creditsRoll = true;
    }

    public void LeaveCredits()
    {
        creditsRoll = false;
        transform.position = new Vector3(transform.position.x, startingPositionY, transform.position.z);
    }
}
