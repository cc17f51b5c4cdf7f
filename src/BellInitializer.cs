using UnityEngine;

/// <summary>
/// On a bell's root: the bell's colour, set in the scene and read by GameplayManager for the bell
/// list icons.
/// </summary>
public class BellInitializer : MonoBehaviour
{
	public Color bellColor;
}
