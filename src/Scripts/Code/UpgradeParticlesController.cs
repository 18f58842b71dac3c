/*
 * Plays particle effects for an upgrade. The start call plays the one-shot systems and sets the
 * persistent system looping. The in-progress call only loops the persistent system. The finished
 * call waits for the end of the frame, stops the persistent loop and replays the start systems as
 * a closing burst. Null systems are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeParticlesController : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem[] start;

    [SerializeField]
    private ParticleSystem persistent;

    public void PlayUpgradeStartParticles()
    {
        foreach (var particleSystem in start)
        {
            if(null != particleSystem)
            {
                particleSystem.Play();
            }
        }

        if(null != persistent)
        {
            // loop is set before Play, so the system keeps emitting until the finish call turns
            // looping off.
            persistent.loop = true;
            persistent.Play();
        }
    }

    public void PlayUpgradeInProgressParticles()
    {
        if(null != persistent)
        {
            persistent.loop = true;
            persistent.Play();
        }
    }

    public void PlayUpgradeFinishedParticles()
    {
        StartCoroutine(finishParticlesCoroutine());
    }

    private IEnumerator finishParticlesCoroutine()
    {
        yield return new WaitForEndOfFrame();

        if(null != persistent)
        {
            // Looping is turned off before Stop, so the persistent effect ends.
            persistent.loop = false;
            persistent.Stop();
        }

        foreach (var particleSystem in start)
        {
            if (null != particleSystem)
            {
                particleSystem.Play();
            }
        }
    }
}
