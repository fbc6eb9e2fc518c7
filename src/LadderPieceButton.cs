using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Button for one ladder piece. It loads its sprites from UIController at Start and asks the
/// instantiator for its prefab when pressed.
/// </summary>
public class LadderPieceButton : MonoBehaviour
{
    //row and column numbers refiere to how the array is ordered. count them backwards
    //starts in position above the sprite, applies when ladder swap button is pressed
    [SerializeField]
    private int m_SpriteID = 0;

    //defines where the ladder should spawn, depending on the direction of the ladder
    [SerializeField]
    private int m_StartPointID = 0;
    [SerializeField]
    private Image m_StartPointImageComponent;

    //To tell the instantiator which prefab to create
    [SerializeField]
    private int m_InstantiationID;

    private GameObject m_LevelController;
    private UIController m_UIController;
    private InstantiateLadderPieces m_Instantiator;

    //To tell the UI Controller which button was pressed to disable it
    private int m_LadderButtonInstantiationID;
    /// <summary>
    /// Set by the column builders right after Instantiate, before this button's Start runs.
    /// </summary>
    public int ladderButtonInstantiationID
    {
        get { return m_LadderButtonInstantiationID; }
        set { m_LadderButtonInstantiationID = value; }
    }

    void Start ()
    {
        m_LevelController = GameObject.FindWithTag("LevelController");
        m_UIController = m_LevelController.GetComponent<UIController>();
        m_Instantiator = m_LevelController.GetComponent<InstantiateLadderPieces>();

        //loads correct sprites to buttons at beginning of the game.
        Image buttonImageComponent = GetComponent<Image>();
        // m_SpriteID and m_StartPointID must be valid indices into UIController's ladderIcons and
        // ladderStartPoints.
        buttonImageComponent.sprite = m_UIController.ladderIcons[m_SpriteID];
        m_StartPointImageComponent.sprite = m_UIController.ladderStartPoints[m_StartPointID];
    }

    public void SpawnLadderPiece()
    {
        //tells UIController to set button to false so it cannot be highlighted while it is not being displayed.
        m_UIController.EquivalentLadderButtonActive(m_LadderButtonInstantiationID, false);
        // m_InstantiationID selects the prefab, and this button is passed along with it.
        m_Instantiator.InstantiatePrefab(m_InstantiationID, gameObject);
    }
}
