/*
 * When the object starts, it randomly shrinks its particle system's start size by up to 40% and
 * its start lifetime by up to 20%.
 */
using UnityEngine;

public class FXRandomizer : MonoBehaviour {

	private void Start() {
        ParticleSystem ps = GetComponent<ParticleSystem>();

        float mult = Random.Range(-0.4f, 0f);


        ps.startLifetime += ps.startLifetime * mult * 0.5f;
        ps.startSize += ps.startSize * mult;
	}


}
