/*
 * When the scene starts, builds the first column of ladder-piece buttons from its ladderPieces
 * prefabs. Each clone is registered with GlobalVariables, and the menu grows to fit.
 * LadderButtonSecondColumn reads this ladderPieces array, and PieceButton reads clone, which after
 * PopulateLadderButtons holds the last button created.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewLadderButtons : MonoBehaviour
{
    public GameObject ladderMenu1GO;
    public RectTransform ladderMenu1RectTransform;
    public Button ladderBGButton;

    Vector2 buttonWidthHeight;
    public int count;
    public float minHeight;
    public Transform ladderPanel;
    public Transform ladderMenu;
    public int randomObject;
    public int randomSpawn;
    public GameObject clone;
    public GameObject[] ladderPieces;
    public LayoutElement[] myLayoutElements;

    private GameObject levelController;
    private GlobalVariables globalVariables;

    // Use this for initialization
    void Start ()
    {
        levelController = GameObject.FindWithTag("LevelController");
        globalVariables = levelController.GetComponent<GlobalVariables>();
        ladderMenu1RectTransform = ladderMenu1GO.GetComponent<RectTransform>();
        
        PopulateLadderButtons();
    }

    void PopulateLadderButtons()
    {
        for (int i = 0; i < ladderPieces.Length; i++)
        {
            clone = Instantiate(ladderPieces[i],
                                Vector3.zero,
                                Quaternion.identity);

            clone.transform.SetParent(ladderPanel.transform);
            clone.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            LadderPieceButton lpbScript = clone.GetComponent<LadderPieceButton>();
            // Uses the same index the second column gives its button built from this prefab.
            lpbScript.ladderButtonInstantiationID = i;

            globalVariables.AddToLadderButtonsC1(clone);

            // Lowers the menu's bottom edge 91 units for every button. For example, four pieces
            // extend it by 364.
            ladderMenu1RectTransform.offsetMin += new Vector2(0, -91);
        }
        globalVariables.SetLadderUIPiecePositions();
    }

    // Update is called once per frame
    void Update ()
    {

    }
}
