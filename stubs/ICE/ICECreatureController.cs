// Stand-in for the ICE Creator asset's ICECreatureController (the asset can't be had here), with the
// game's FncApplyDamage: damage lowers the public Health value; nothing else happens.
using UnityEngine;

namespace ICE.Creatures
{
    public class ICECreatureController : MonoBehaviour
    {
        public float Health = 100f;

        public void FncApplyDamage(float damage)
        {
            Health -= damage;
        }
    }
}
