using UnityEngine;

// Marks a farm object that fades while the player places a new building; fading only draws, so it is kept as a flag.
public class BuyModeFadeComponent : MonoBehaviour {
    public bool Faded { get; set; }
}
