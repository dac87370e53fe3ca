/*
 * Tile flip and rotation flags held in bits 24 to 26, which can be combined.
 */
using UnityEngine;

[System.Flags]
public enum tk2dTileFlags {
	None = 0,
	FlipX = (1<<24),
	FlipY = (1<<25),
	Rot90 = (1<<26),
}
