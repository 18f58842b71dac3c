/*
 * Plays a power strike in sequence: the highlight and its position tween at once, the sword charge
 * after 0.35 seconds, and the impact spawned at the impact point 0.3 seconds later, 0.65 seconds
 * in all.
 */
using UnityEngine;
using System.Collections;

public class FXEvilHeroPowerstrike : MonoBehaviour
{
	public ParticleSystem highlight;
	private TweenPosition tHL;
	
	public ParticleSystem swordCharge;
	
	public Transform impactPoint;
	public GameObject impactPrefab;
	
	public void Awake()
	{
		tHL = highlight.GetComponent<TweenPosition>();
	}
	
	public void Play()
	{
		StartCoroutine(playCoroutine());
	}
	
	IEnumerator playCoroutine()
	{
		FXUtils.RestartTweener(tHL);
		highlight.Play();
		
		yield return new WaitForSeconds(.35f);
		
		swordCharge.Play();
		
		yield return new WaitForSeconds(.3f);
		
		Instantiate(impactPrefab, impactPoint.position, Quaternion.identity);
		
	}

}
