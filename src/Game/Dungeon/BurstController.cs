using UnityEngine;

// The burst played when a farm object is tapped (prefab Prefabs/Farm/FX/RoomTouchFX): restarts its particles.
public class BurstController : MonoBehaviour {
    public void Play() {
        foreach (ParticleSystem ps in this.GetComponentsInChildren<ParticleSystem>(true)) {
            ps.Stop();
            ps.Play();
        }
    }
}
