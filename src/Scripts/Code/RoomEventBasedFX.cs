/*
 * Plays dust and steam particles for room events; every fourth pump also plays the pipe steam and
 * resets the counter.
 */
using UnityEngine;

public class RoomEventBasedFX : MonoBehaviour 
{
    public ParticleSystem pileDust;
    public ParticleSystem entranceDust;
    public ParticleSystem pumpSteam; 
    public ParticleSystem pipeSteam;
    
    int pumpCounter = 0;

    public void OnCartUnload()
    {
        pileDust.Play();
    }
    public void OnCartHidden()
    {
        entranceDust.Play();
    }
    public void OnPumpDown()
    {
        pumpCounter++;
        pumpSteam.Play();
        if(pumpCounter == 4)
        {
            pipeSteam.Play();
            pumpCounter = 0;
        }
    }
}
