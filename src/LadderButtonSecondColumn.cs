/*
 * Builds the second column of ladder-piece buttons from the prefabs listed on the first column's
 * NewLadderButtons. Each clone is registered with GlobalVariables, and the menu grows downward to
 * fit. Start must fetch the LevelController, the first column's script and the menu's
 * RectTransform before PopulateLadderButtons runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class LadderButtonSecondColumn : MonoBehaviour
{
    public GameObject ladderMenu2GO;
    public RectTransform ladderMenu2RectTransform;
    public GameObject column1GO;
    public NewLadderButtons ladderButtonsScript;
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
        ladderButtonsScript = column1GO.GetComponent<NewLadderButtons>();
        ladderMenu2RectTransform = ladderMenu2GO.GetComponent<RectTransform>();
        
        PopulateLadderButtons();
    }

    void PopulateLadderButtons()
    {
        // Reads the first column's ladderPieces array, so both columns create the same prefabs at
        // the same indexes.
        for (int i = 0; i <ladderButtonsScript.ladderPieces.Length; i++)
        {
            clone = Instantiate(ladderButtonsScript.ladderPieces[i],
                                Vector3.zero,
                                Quaternion.identity);

            clone.transform.SetParent(ladderPanel.transform);
            clone.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            LadderPieceButton lpbScript = clone.GetComponent<LadderPieceButton>();
            // Index i becomes the button's ladderButtonInstantiationID, the same value the first
            // column gives its button built from this prefab.
            lpbScript.ladderButtonInstantiationID = i;

            globalVariables.AddToLadderButtonsC2(clone);

            // count is public and starts from its inspector value. The menu's bottom edge drops
            // 100 units on every even count, so starting from 0, five pieces lower it twice, by
            // 200 in total.
            count++;

            if (count % 2 == 0)
            {
                ladderMenu2RectTransform.offsetMin += new Vector2(0, -100);
            }

        }
        // Runs only after every clone has been added to GlobalVariables.
        globalVariables.SetLadderUIPiecePositions();
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
