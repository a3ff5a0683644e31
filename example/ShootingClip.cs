// The enemies' shooting clips, as Unity plays them: while an enemy's Animator has its Shooting or Crouching
// bool on, the clip's event calls EnemyAi.EventShootBullet once per clip length (the stand-in Animator's
// states are 1 s long).
using UnityEngine;

public class ShootingClip : MonoBehaviour
{
    const float ClipLength = 1f;

    Animator animator;
    EnemyAi enemyAi;
    float played;

    void Awake()
    {
        animator = GetComponent<Animator>();
        enemyAi = GetComponent<EnemyAi>();
    }

    void Update()
    {
        if (animator.GetBool("Shooting") || animator.GetBool("Crouching"))
        {
            played += Time.deltaTime * animator.speed;
            if (played >= ClipLength)
            {
                played -= ClipLength;
                enemyAi.EventShootBullet();
            }
        }
        else
        {
            played = 0;
        }
    }
}
