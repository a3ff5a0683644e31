/*
 * Holds a level's player spawn, intro camera spot, enemy root and settings; Awake fills any unset
 * reference from the object's children.
 */
using UnityEngine;

public class LevelHandler : MonoBehaviour
{
    public Transform PlayerPos;
    public Transform IntroCameraPos;
    public Transform Enemy;
    public int TotalEnemyCount;
    public float ExtraLevelTime = 0f;
    public string LevelDetail;
    public ClassObjectTypes[] ClsObjectTypes;

    Transform mTransform;
    private void Awake()
    {
        mTransform = transform;
        AwakeGetGameObjects();
    }

    void AwakeGetGameObjects()
    {
        // Children 0, 1 and 2 fill PlayerPos, IntroCameraPos and Enemy, so their order in the
        // hierarchy matters.
        if (!PlayerPos)
        {
            PlayerPos = mTransform.GetChild(0);
        }

        if (!IntroCameraPos)
        {
            IntroCameraPos = mTransform.GetChild(1);
        }

        if (!Enemy)
        {
            Enemy = mTransform.GetChild(2);
        }
    }
}
