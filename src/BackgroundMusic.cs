/*
 * Plays the backgroundMusic clips in order on this object's AudioSource, going back to the first
 * after the last. Update sees when a song ends and schedules the next one, while m_allowPlay makes
 * sure each finished song schedules only one follow-up.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
    public AudioClip[] backgroundMusic;

    private AudioSource m_audioSource;
    private int m_musicNo;
    private bool m_allowPlay;

	void Start ()
    {
        m_audioSource = this.gameObject.GetComponent<AudioSource>();
        m_musicNo = 0;
        PlaySong();
    }
	
	void Update ()
    {
        if (m_audioSource.isPlaying == false && m_allowPlay == true)
        {
            NextSong();
            m_allowPlay = false;
        }
    }

    void NextSong()
    {
        m_musicNo += 1;

        if (m_musicNo > backgroundMusic.Length-1)
        {
            m_musicNo = 0;
        }
        // The next clip starts after a 20-second pause. Until then isPlaying is false, but
        // m_allowPlay is already cleared, so Update does not schedule a second one.
        Invoke("PlaySong", 20.0f);
    }

    void PlaySong()
    {
        m_audioSource.clip = backgroundMusic[m_musicNo];
        m_audioSource.Play();
        m_allowPlay = true;
    }
}
