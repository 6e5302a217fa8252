// Stand-in for the ProFlare lens-flare plug-in: a component the game switches on and off; it
// draws nothing.
using UnityEngine;

public class ProFlare : MonoBehaviour
{
}
