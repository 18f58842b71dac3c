/*
 * The public calls set Faded on every active BuyModeFadeComponent found at that moment; one
 * created or activated afterwards keeps its state until the next call.
 */
using UnityEngine;

// Fades the farm's objects (each BuyModeFadeComponent) while a new building is being placed.
public class BuyModeFadeController : MonoBehaviour
{
    private static BuyModeFadeController instance;

    public static BuyModeFadeController Instance
    {
        get
        {
            // Searched again on each access while unset; with none in the scene, null is returned.
            if ( instance == null )
            {
                instance = FindObjectOfType< BuyModeFadeController >();
            }
            return instance;
        }
    }

    public void SwitchToBuyMode()
    {
        SetFaded( true );
    }

    public void LeaveBuyMode()
    {
        SetFaded( false );
    }

    private void SetFaded( bool faded )
    {
        foreach ( BuyModeFadeComponent fade in FindObjectsOfType< BuyModeFadeComponent >() )
        {
            fade.Faded = faded;
        }
    }
}
