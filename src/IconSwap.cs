/*
 * Mutes and unmutes one exposed audio mixer parameter each time ChangeState runs, swapping an
 * icon's sprite to match.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class IconSwap : MonoBehaviour {
    public GameObject iconSubObject;
    public Sprite iconOn;
    public Sprite iconOff;
    public AudioMixer mixer;
    public string audioVolume;
    Image buttonImage;

    /// <summary>
    /// Starts true to match the 0 dB volume and on-icon that Start applies.
    /// </summary>
    bool on = true;

    void Start() {
        buttonImage = iconSubObject.GetComponent<Image>();
        mixer.SetFloat(audioVolume, 0);
        buttonImage.sprite = iconOn;
    }

    //Switches between bool state 'on' and 'off'
    public void ChangeState() {
        on = !on;
        if (on) {
            mixer.SetFloat(audioVolume, 0);
            buttonImage.sprite = iconOn;
        }
        else {
            // -80 dB is the mixer's lowest level, so this silences the output.
            mixer.SetFloat(audioVolume, -80);
            buttonImage.sprite = iconOff;
        }
     }
}
