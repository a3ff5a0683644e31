/*
 * Inspector-configured list of levels, each holding player and camera spawn transforms, a
 * description, and how many of each enemy prefab to spawn.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
    [System.Serializable]
    public class ClassLevels {
        public Transform PlayerPos;
        public Transform PlayerCameraPos;
        public string LevelDetail;
        [System.Serializable]
        public class ClassEnemySpawnControl {
            public GameObject Enemy;
            public int TotalEnemyToSpawn;
        }
        public ClassEnemySpawnControl[] EnemySpawnControl;
    }
    public ClassLevels[] Levels;
}
