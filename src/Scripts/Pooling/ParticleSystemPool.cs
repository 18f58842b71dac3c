using UnityEngine;

namespace MelroLor.PoolImplementations
{
    // A concrete pool type, as the editor serializes no generic field; FXUtils.CollectParticlesCoroutine gives a
    // system back once it is no longer alive.
    [System.Serializable]
    public class ParticleSystemPool : ComponentPool<ParticleSystem>
    {
    }
}
