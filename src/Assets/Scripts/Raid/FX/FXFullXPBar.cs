/*
 * Plays the full XP bar effect: rays and sparks at once, ground particles after 0.8 seconds, and
 * the rays hidden 2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class FXFullXPBar : MonoBehaviour {
    public FXGodRays rays;
    public ParticleSystem groundPS;
    public ParticleSystem raysSparks;
	
	public void Play()
	{
		// Stopping first keeps an earlier run from hiding the rays partway through a replay.
		StopAllCoroutines();
		rays.gameObject.SetActive(true);
		StartCoroutine(playCoroutine());
	}
	
	IEnumerator playCoroutine()
	{
		rays.Play();
		raysSparks.Play();
		
		yield return new WaitForSeconds(.8f);
		
		groundPS.Play();
		
		yield return new WaitForSeconds(2);
		rays.gameObject.SetActive(false);
	}
}
