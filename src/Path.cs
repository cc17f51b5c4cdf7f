/*
 * Holds a queue of MovableItem directions. PopNextDirection removes them from the front and
 * returns none once the queue is empty. Reverse lets a Pathfinder that adds steps goal-first hand
 * them over start-first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Path
{
	private List<MovableItem.Direction> path;
	
	public Path()
	{
		path = new List<MovableItem.Direction>();
	}

	public void AddStep(MovableItem.Direction d)
	{
		path.Add (d);
	}

	public override string ToString()
	{
		string stringPath = string.Empty;
		foreach (MovableItem.Direction direction in path)
		{
			stringPath += stringPath == string.Empty ? string.Empty : " -> ";
			stringPath += direction.ToString();
		}
		return stringPath;
	}

	public void Reverse()
	{
		path.Reverse();
	}

	public MovableItem.Direction PopNextDirection()
	{
		if (path.Count == 0)
		{
			return MovableItem.Direction.none;
		}
		MovableItem.Direction nextDirection = path [0];
		path.RemoveAt (0);
		return nextDirection;
	}
}
