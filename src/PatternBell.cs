using UnityEngine;

/// <summary>
/// One bell of a level's pattern: its colour and its place in a chord (0 alone; 1, 2, ... within a
/// group).
/// </summary>
public class PatternBell
{
	public Color color;
	public int chordIndex;

	public PatternBell(Color color, int chordIndex)
	{
		this.color = color;
		this.chordIndex = chordIndex;
	}
}
