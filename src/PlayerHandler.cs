/*
 * Plays inhale and exhale clips as one-shots on the AudioSource cached in Start, so neither method
 * can be used before Start runs.
 */
using UnityEngine;

public class PlayerHandler : MonoBehaviour {
    public AudioClip SoundInhale;
    public AudioClip SoundExhale;
    private AudioSource audioSource;

    private void Start() {
        audioSource = GetComponent<AudioSource>();
    }

    public void FncInhale() {
        audioSource.PlayOneShot(SoundInhale);
    }

    public void FncExhale() {
        audioSource.PlayOneShot(SoundExhale);
    }
}
