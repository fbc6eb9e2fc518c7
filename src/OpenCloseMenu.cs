/*
 * Drives a two-level ladder menu. count is the open level: 0 closed, 1 first column, 2 second
 * column. LadderMenu and CloseLadderMenu step count within 0 to 2 and pass it to the Animator as
 * AnimState. Every frame, Update shows or hides the scroll views, scroll bars, button images and
 * panels to match. Start calls LadderMenu, so the menu begins one level above count's inspector
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenCloseMenu : MonoBehaviour
{
    public GameObject scrollView1;
    public GameObject scrollView2;
    public RectTransform endTurnPanel;
    public RectTransform quitPanel;
    public GameObject redButton;

    public GameObject scrollBar1GO;
    public GameObject scrollBar2GO;

    public GameObject button1;
    public GameObject button2;
    public Image button1Image;
    public Image button2Image;

    public GameObject button1LPBG;
    public GameObject button2LPBG;
    public Image button1LPBGImage;
    public Image button2LPBGImage;

    public GameObject panel1;
    public GameObject panel2;

    public Animator menuAnimator;
    public int count;
    public int forwardCount;
    public int backCount;
    public float timer;
    public bool closeCheck1;
    public bool closeCheck2;
    public bool openCycleFinished;

    // Use this for initialization
    void Start ()
    {
        menuAnimator = GetComponent<Animator>();
        button1Image = button1.gameObject.GetComponent<Image>();
        button2Image = button2.gameObject.GetComponent<Image>();
        button1LPBGImage = button1LPBG.gameObject.GetComponent<Image>();
        button2LPBGImage = button2LPBG.gameObject.GetComponent<Image>();
        LadderMenu();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Closed state: every frame it resets the timer and step flags, hides both scroll views
        // and the red button, and shows only the first column's controls.
        if (count == 0)
        {
            timer = 0;
            forwardCount = 0;
            backCount = 0;
            closeCheck1 = false;
            scrollView1.SetActive(false);
            scrollView2.SetActive(false);
            redButton.SetActive(false);
            scrollBar1GO.SetActive(true);
            scrollBar2GO.SetActive(false);
            button1Image.enabled = true;
            button1LPBGImage.enabled = true;
            button2Image.enabled = false;
            button2LPBGImage.enabled = false;
            panel1.SetActive(true);
            panel2.SetActive(false);

        }

        if (count == 1)
        {
            closeCheck2 = false;
            // After stepping back from level 2, the level-2 layout stays until the timer passes
            // one second; then closeCheck1 switches to the level-1 layout. The timer restarts each
            // time, and closeCheck1 stays set.
            if (backCount == 1)
            {
                timer += Time.deltaTime;
                if (timer > 1.0f)
                {
                    closeCheck1 = true;
                    timer = 0;
                }
            }

            // Opening into level 1 applies its layout at once and clears closeCheck1. forwardCount
            // stays 1 until count reaches 0 or 2, so this runs every frame.
            if (forwardCount == 1)
            {
                closeCheck1 = false;
                scrollView1.SetActive(true);
                scrollView2.SetActive(false);
                redButton.SetActive(true);
                scrollBar1GO.SetActive(true);
                scrollBar2GO.SetActive(false);
                button1Image.enabled = true;
                button1LPBGImage.enabled = true;
                button2Image.enabled = false;
                button2LPBGImage.enabled = false;
                panel1.SetActive(true);
                panel2.SetActive(false);
            }

            // Same layout as the forward branch, applied once the backward delay has passed or
            // ClosingAnimationCheck1 sets the flag.
            if (closeCheck1)
            {
                scrollView1.SetActive(true);
                scrollView2.SetActive(false);
                redButton.SetActive(true);
                scrollBar1GO.SetActive(true);
                scrollBar2GO.SetActive(false);
                button1Image.enabled = true;
                button1LPBGImage.enabled = true;
                button2Image.enabled = false;
                button2LPBGImage.enabled = false;
                panel1.SetActive(true);
                panel2.SetActive(false);
            }
        }

        // Second column open: every frame it resets the timer and all step flags, and swaps every
        // control to the second column's set.
        if (count == 2)
        {
            timer = 0;
            backCount = 0;
            forwardCount = 0;
            closeCheck1 = false;
            closeCheck2 = false;
            scrollView1.SetActive(false);
            scrollView2.SetActive(true);
            redButton.SetActive(true);
            scrollBar1GO.SetActive(false);
            scrollBar2GO.SetActive(true);
            button1Image.enabled = false;
            button1LPBGImage.enabled = false;
            button2Image.enabled = true;
            button2LPBGImage.enabled = true;
            panel1.SetActive(false);
            panel2.SetActive(true);
        }
	}

    public void ClosingAnimationCheck1()
    {
        closeCheck1 = true;
    }

    public void ClosingAnimationCheck2()
    {
        closeCheck2 = true;
    }

    public void OpenCycle()
    {
        openCycleFinished = true;
    }

    public void LadderMenu()
    {
        // Each call goes one level deeper, capped at 2, and forwardCount tells Update the move was
        // forward.
        count++;
        forwardCount = 1;
        if (count > 2)
        {
            count = 2;
        }

        menuAnimator.SetInteger("AnimState", count);
    }

    public void CloseLadderMenu()
    {
        // Stops at 0. Reaching 0 sets closeCheck2, which stays set until count returns to 1, where
        // Update clears it, or 2.
        count--;
        backCount = 1;
        if (count < 0)
        {
            count = 0;
        }
        if(count == 0)
        {
            closeCheck2 = true;
        }

        menuAnimator.SetInteger("AnimState", count);
    }
}
