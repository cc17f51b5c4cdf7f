/*
 * Bit flags for flipping and 90-degree tile rotation, in bits 24–26.
 */
using UnityEngine;

[System.Flags]
public enum tk2dTileFlags {
	None = 0,
	FlipX = 1 << 24,
	FlipY = 1 << 25,
	Rot90 = 1 << 26,
}
