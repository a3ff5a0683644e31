using UnityEngine;

public class AudioSourceHandler : MonoBehaviour
{
    AudioSource mAudioSource;

    private void OnEnable()
    {
        // Calls Start on every enable, so any setup placed there runs again when the object is
        // reactivated.
        Start();
    }

    // Start is called before the first frame update
    void Start()
    {
    }
}
