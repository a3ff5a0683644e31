/*
 * Singleton holding global sound-effect and music volume levels, both defaulting to full.
 */
using UnityEngine;

public class AudioManager : GenericSingleton<AudioManager> {
    public float SfxVolume = 1f;
    public float MusicVolume = 1f;

    private void Awake() {
    }
}
