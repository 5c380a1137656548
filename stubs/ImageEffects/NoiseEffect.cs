// Stand-in for the Standard Assets image effect NoiseEffect: a component that can be turned on and off; nothing is drawn.
using UnityEngine;

public class NoiseEffect : MonoBehaviour
{
}
