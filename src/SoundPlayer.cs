/*
 * Holds the menu, ladder and timer sound clips behind read-only properties and plays them through
 * two AudioSources, one for one-shot effects and one for a repeating clip. Callers take a clip
 * from a property and pass it to PlaySingleSound or PlayLoopedSound. Update moves this object to
 * the target object each frame, and SetTargetCamera makes a camera that target, so the sounds
 * follow it.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    [SerializeField]
    private GameObject targetObject = null;

    [SerializeField]
    private AudioSource m_PlayLoopedAudio = null;

    [SerializeField]
    private AudioSource m_PlayOnceAudio = null;

    [SerializeField]
    private AudioClip m_MenuSelect = null;

    [SerializeField]
    private AudioClip m_MenuHighlight = null;

    [SerializeField]
    private AudioClip m_MenuBack = null;

    [SerializeField]
    private AudioClip m_SEBAppear = null;

    [SerializeField]
    private AudioClip m_SEBClose = null;

    [SerializeField]
    private AudioClip m_LadderSelect = null;

    [SerializeField]
    private AudioClip m_LadderPlace = null;

    [SerializeField]
    private AudioClip m_LadderDiscard = null;

    [SerializeField]
    private AudioClip m_LadderError = null;

    [SerializeField]
    private AudioClip m_TimerStart = null;

    [SerializeField]
    private AudioClip m_TimerTick = null;

    [SerializeField]
    private AudioClip m_TimerFinish = null;

    public AudioClip menuSelect { get { return m_MenuSelect; } }
    public AudioClip menuHighlight { get { return m_MenuHighlight; } }
    public AudioClip menuBack { get { return m_MenuBack; } }
    public AudioClip sebAppear { get { return m_SEBAppear; } }
    public AudioClip sebClose { get { return m_SEBClose; } }
    public AudioClip ladderSelect { get { return m_LadderSelect; } }
    public AudioClip ladderPlace { get { return m_LadderPlace; } }
    public AudioClip ladderDiscard { get { return m_LadderDiscard; } }
    public AudioClip ladderError { get { return m_LadderError; } }
    public AudioClip timerStart { get { return m_TimerStart; } }
    public AudioClip timerTick { get { return m_TimerTick; } }
    public AudioClip timerFinish { get { return m_TimerFinish; } }


    public void PlaySingleSound(AudioClip clip)
    {
        // Stop first cuts any one-shot still playing on this source, so a new effect replaces
        // earlier ones instead of overlapping them.
        m_PlayOnceAudio.Stop();
        m_PlayOnceAudio.PlayOneShot(clip);
    }

    public void PlayLoopedSound(AudioClip clip)
    {
        // Only one clip plays here at a time, and a new call replaces the current one. Whether it
        // repeats depends on the source's loop setting in the scene.
        m_PlayLoopedAudio.Stop();
        m_PlayLoopedAudio.clip = clip;
        m_PlayLoopedAudio.Play();
    }

    public void StopLoopedSound()
    {
        m_PlayLoopedAudio.Stop();
    }

    public void StopSingleSound()
    {
        m_PlayOnceAudio.Stop();
    }
    
    public void SetTargetCamera(Camera cam)
    {
        targetObject = cam.gameObject;
    }

    void Update()
    {
        // With no target, the object stays where it is.
        if (targetObject != null)
        {
            transform.position = targetObject.transform.position;
        }
    }
   
}
