/*
 * When Pressed is called, places spawnObject at spawnPoint and destroys the ladder buttons stored
 * as clone by the first- and second-column builders. Those references are copied in Start from the
 * objects tagged LadderButtonBG and LadderButtonBGSC. Placeable returns true for every press, so
 * the else branch is never taken.
 */
using UnityEngine;
using UnityEngine.UI;

public class PieceButton : MonoBehaviour
{
    public GameObject ladderButtonBGSecondColumn;
    public LadderButtonSecondColumn lbScriptSecondColumn;
    public GameObject lbScriptSecondColumnClone;

    public GameObject ladderButtonBG;
    public NewLadderButtons lbScript;
    public GameObject lbScriptClone;

    [SerializeField]
    private GameObject spawnObject;
    private RectTransform transformRect;
    private float width;
    [SerializeField]
    private Vector3 spawnPoint = Vector3.zero;

    // Use this for initialization
	void Start ()
    {
        transformRect = gameObject.GetComponent<RectTransform>();
        width = transformRect.rect.width;

        ladderButtonBGSecondColumn = GameObject.FindGameObjectWithTag("LadderButtonBGSC");
        lbScriptSecondColumn = ladderButtonBGSecondColumn.GetComponent<LadderButtonSecondColumn>();
        // Copied once here, so a later change to the builder's clone field is not seen by this
        // script.
        lbScriptSecondColumnClone = lbScriptSecondColumn.clone;

        ladderButtonBG = GameObject.FindGameObjectWithTag("LadderButtonBG");
        lbScript = ladderButtonBG.GetComponent<NewLadderButtons>();
        lbScriptClone = lbScript.clone;
    }

    // Update is called once per frame
    void Update ()
    {
        if (transformRect.rect.height < width)
        {

        }

    }

    public void Pressed()
    {
        if (Placeable())
        {
            Instantiate(spawnObject, spawnPoint, Quaternion.identity);
            // Destroys the clones copied in Start, one per column, whatever button was pressed.
            Destroy(lbScriptClone);
            Destroy(lbScriptSecondColumnClone);
        }
        else
        {
            Debug.Log("Cannot Be Placed");
            return;
        }
    }

    public bool Placeable()
    {
        Debug.Log("Can Be Placed");
        return true;
    }
}
