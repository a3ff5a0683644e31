/*
 * Keeps one background audio source alive across scene loads and sets its volume at start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameAudioHandler : MonoBehaviour
{
    AudioSource mAudioSource;

    public float MinSoundVal = 0.2f;
    public float MidSoundVal = 0.5f;
    public float MaxSoundVal = 1;

    private void Awake()
    {
        mAudioSource = GetComponent<AudioSource>();
        // The object survives scene changes, so a scene holding its own copy creates a second
        // instance; Start destroys the second one found.
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        GameAudioHandler[] objs = FindObjectsOfType<GameAudioHandler>();
        if (objs.Length > 1)
        {
            Destroy(objs[1].gameObject);
        }

        if (SceneManager.GetActiveScene().name == "S1_MainMenu")
        {
            if (SceneManager.GetActiveScene().name == "S2_SelectScene")
            {
                mAudioSource.volume = MaxSoundVal;
            }
            else
            {
                mAudioSource.volume = MinSoundVal;
            }
        }
        else
        {
            // Scenes other than S1_MainMenu use MinSoundVal, 0.2 by default.
            mAudioSource.volume = MinSoundVal;
        }
    }
}
