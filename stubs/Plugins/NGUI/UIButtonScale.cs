// Stand-in for NGUI's UIButtonScale: the press/hover scale effect, which is only drawn; does nothing.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
