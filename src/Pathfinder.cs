using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A* over the TerrainGrid. Straight steps cost 10 and diagonals 14, roughly 10 * sqrt(2) kept as
/// whole numbers.
/// </summary>
public class Pathfinder
{
	private const float straightMovementCost = 10;
	private const float diagonalMovementCost = 14;

	#region FIELDS
	private TerrainGrid grid;
	private Path currentPath;
	private List<TerrainCell> closedList;
	private List<TerrainCell> openList;
	private float currentCumulatedMovementCost;
	private TerrainCell currentCell;
	private TerrainCell currentGoalCell;
	private TerrainCell currentStartCell;
	#endregion

	public Pathfinder ()
	{
	}

	public void SetTerrainGrid(TerrainGrid g)
	{
		this.grid = g;
	}

	public Path ComputePath(TerrainCell startCell, TerrainCell endCell, out TerrainCell closestReachableCell)
	{
		currentPath = new Path ();

		closedList = new List<TerrainCell>();
		openList = new List<TerrainCell>();
		// Scores live on the cells themselves, so they must be reset before every search.
		grid.ClearAllPathScores ();

		//Add start tile on closed list
		closedList.Add (startCell);
		currentCell = startCell;
		currentCell.pathScore = 0;
		currentCell.moveScore = 0;

		//Define as few globals to avoid costly stacking
		currentStartCell = startCell;
		currentGoalCell = endCell;

		// On success the path is filled and this is null. Otherwise the path stays empty and this
		// is the explored cell nearest the goal.
		closestReachableCell = ComputePathStep ();

		return currentPath;
	}

	/// <summary>
	/// Recurses once per expanded cell, so stack depth grows with the number of cells explored.
	/// </summary>
	public TerrainCell ComputePathStep()
	{
		List<TerrainCell> adjacentCells = grid.GetAdjacentCells (this.currentCell, this.currentGoalCell);
		
		foreach(TerrainCell tc in adjacentCells)
		{			
			if (!closedList.Contains(tc))
			{
				//Add to open
				if(!openList.Contains(tc))
				{
					openList.Add(tc);
				}

				// Compute score for this node
				float movementScore = ComputeCellPathGScore(tc);
				float estimatedRemainingMovementScore = ComputeCellPathHScore(tc);

				// A* path finding
				if(tc.pathScore != null && movementScore + estimatedRemainingMovementScore >= tc.pathScore)
					continue;
				
				// This path is better than the previous one.  Save it!!
				tc.pathScore = movementScore + estimatedRemainingMovementScore;
				tc.moveScore = movementScore;
				tc.parentCell = this.currentCell;
			}
		}
		
		//Define next current tile
		TerrainCell nextCell = null;
		float? minScore = null;
		foreach(TerrainCell tc in openList)
		{
			// A comparison with a null minScore is false, so the null test is what picks the first
			// cell. Ties keep the earlier cell.
			if (tc.pathScore < minScore || minScore == null)
			{
				minScore = tc.pathScore;
				nextCell = tc;
			}
		}
		
		//If openList empty or current remain the only one left
		if(currentCell == nextCell || nextCell == null)
		{	
			TerrainCell closestReachableCell = null;
			float? minDistanceToGoal = null;

			foreach(TerrainCell tc in closedList)
			{
				float distanceToGoal = Vector3.Distance(tc.position, currentGoalCell.position);

				if (distanceToGoal < minDistanceToGoal || minDistanceToGoal == null)
				{
					minDistanceToGoal = distanceToGoal;
					closestReachableCell = tc;
				}
			}

			return closestReachableCell;
		}
		{
			openList.Remove(nextCell);
			closedList.Add(nextCell);
			currentCell = nextCell;

			//If we reach our goal, generate path and exit loop
			if (currentCell == currentGoalCell)
			{
				// CreateFinalPath walks from the goal back to the start, so the steps must be
				// reversed.
				CreateFinalPath (currentCell);
				currentPath.Reverse ();
			}
			else
			{
				return ComputePathStep ();
			}
		}

		// Reached only after the goal was found.
		return null;
	}

	void CreateFinalPath (TerrainCell cell)
	{
		//Add cell to final path
		currentPath.AddStep(GetMovementDirection(cell, cell.parentCell));
		
		if (cell.parentCell != currentStartCell)
		{
			CreateFinalPath(cell.parentCell);
		}
	}

	/// <summary>
	/// Compute score which represent the movement cost of a cell.
	/// </summary>
	/// <returns>The path G score.</returns>
	/// <param name="tc">Tc.</param>
	float ComputeCellPathGScore(TerrainCell tc)
	{
		float movementScore = currentCell.moveScore.Value;
		movementScore += grid.IsDiagonal(currentCell, tc) ? diagonalMovementCost : straightMovementCost;
		return movementScore;
	}

	float ComputeCellPathHScore(TerrainCell tc)
	{
		// Diagonal steps first, then straight ones, so the estimate never exceeds the real cost. A
		// goal 2 cells away along x and 1 along z gives 1 * 14 + 1 * 10 = 24.
		float dx = Mathf.Abs(tc.position.x - currentGoalCell.position.x), dz = Mathf.Abs(tc.position.z - currentGoalCell.position.z);
		float totalMovementScore = Mathf.Min(dx, dz) * diagonalMovementCost + (Mathf.Max(dx, dz) - Mathf.Min(dx, dz)) * straightMovementCost;
		return totalMovementScore;
	}

	/// <summary>
	/// Compute direction to pass by t2 to go to t1.
	/// </summary>
	/// <returns>The movement direction.</returns>
	/// <param name="tc1">Tc first.</param>
	/// <param name="tc2">Tc2.</param>
	MovableItem.Direction GetMovementDirection(TerrainCell tc1, TerrainCell tc2)
	{
		// tc2 is the parent cell, so the result is the step from tc2 to tc1. A larger x on tc1
		// means up, and a larger z means left. Equal positions give none.
		if (tc2.position.x < tc1.position.x && tc2.position.z < tc1.position.z)
		{
			return MovableItem.Direction.upleft;
		}
		else if (tc2.position.x < tc1.position.x && tc2.position.z > tc1.position.z)
		{
			return MovableItem.Direction.upright;
		}
		else if (tc2.position.x > tc1.position.x && tc2.position.z < tc1.position.z)
		{
			return MovableItem.Direction.downleft;
		}
		else if (tc2.position.x > tc1.position.x && tc2.position.z > tc1.position.z)
		{
			return MovableItem.Direction.downright;
		}
		else if (tc2.position.x > tc1.position.x && tc2.position.z == tc1.position.z)
		{
			return MovableItem.Direction.down;
		}
		else if (tc2.position.x < tc1.position.x && tc2.position.z == tc1.position.z)
		{
			return MovableItem.Direction.up;
		}
		else if (tc2.position.x == tc1.position.x && tc2.position.z < tc1.position.z)
		{
			return MovableItem.Direction.left;
		}
		else if (tc2.position.x == tc1.position.x && tc2.position.z > tc1.position.z)
		{
			return MovableItem.Direction.right;
		}

		return MovableItem.Direction.none;
	}
}
