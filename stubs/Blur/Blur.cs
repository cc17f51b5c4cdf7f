// Stand-in for the Standard Assets image effect Blur: a script with its enabled flag, nothing drawn.
using UnityEngine;

public class Blur : MonoBehaviour
{
}
