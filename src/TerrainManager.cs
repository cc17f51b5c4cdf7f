using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Single scene instance reachable through instance; keeps one TerrainGrid per level, in the order
/// of WorldManager.levels.
/// </summary>
public class TerrainManager : MonoBehaviour 
{
	public static TerrainManager instance{get; private set;}

	
	// Détail des terrains pour calculer les limites des déplacements et les chemins
	private List<TerrainGrid> levelGrids;
	private TerrainCell CurrentlyHoveredCell;

	private Pathfinder pathfinder;

	private bool hasHoveredCellChanged = true;
	
	/// <summary>
	/// Initialisation des positions, dimensions
	/// </summary>
	void Awake () 
	{
		// Set in Awake so other scripts can use instance from their Start.
		instance = this;

		pathfinder = new Pathfinder ();

		// Needs WorldManager.instance.levels to be ready already, or the grids are not built.
		InitGrid ();
	}


	public void InitGrid()
	{
		levelGrids = new List<TerrainGrid>();

		// Pour chaque terrain, on initialise la grille de cellules. Utile pour les recherches de chemins.		
		foreach(GameObject level in WorldManager.instance.levels)
		{
			TerrainGrid terrainGrid = new TerrainGrid(level.transform );

			levelGrids.Add(terrainGrid);
		}
	}
	
	/// <summary>
	/// Retourne le terraincell correspondant au GameObject go
	/// </summary>
	/// <returns>La cellule.</returns>
	/// <param name="go">Le Game Object stocké dans la cell</param>
	public TerrainCell GetCell(GameObject go)
	{
		// Only looks in the current level's grid.
		return levelGrids[WorldManager.instance.currentLevel].GetCell(go);
	}

	/// <summary>
	/// Demande l'assignation du gameObject passé en paramètre au monde à la position [xPos , zPos ]
	/// </summary>
	/// <param name="go">Le GameObject</param>
	/// <param name="xPos">X position.</param>
	/// <param name="zPos">Z position.</param>
	public void SetCell(GameObject go, float xPos, float zPos)
	{
		foreach(TerrainGrid tg in levelGrids)
		{
			// Under the Simon rule the object is written into every grid holding those
			// coordinates; otherwise the first grid that accepts it ends the search.
			if(WorldManager.instance.specialRules == WorldManager.SpecialRules.Simon)
			{
				tg.SetCell( go, xPos, zPos);
			}
			else
			{
				if(tg.SetCell(go, xPos, zPos))
				{
					return ;
				}
			}
		}
	}


	/// <summary>
	/// Places a GameObject int the grid if the meant space is empty
	/// </summary>
	/// <returns><c>true</c>, if cell was set correctly, <c>false</c> otherwise.</returns>
	/// <param name="go">The GameObject</param>
	/// <param name="xPos">X position.</param>
	/// <param name="zPos">Z position.</param>
	public bool MoveInCell(GameObject go, float xPos, float zPos)
	{
		foreach(TerrainGrid tg in levelGrids)
		{
			TerrainCell tc = tg.GetCell(xPos, zPos);

			if(tc != null)
			{
				// Stops at the first grid that has the cell: an occupied cell there refuses the
				// move even if a later grid is free.
				if(tc.contenu == null)
				{
					tc.contenu = go;
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		// Coordinates outside every grid are never a valid move.
		return false;
	}

	
	/// <summary>
	/// Returns true if a cll at those coordinates does not contain a commande gameObject
	/// </summary>
	/// <returns><c>true</c>, if cell is empty, <c>false</c> otherwise.</returns>
	/// <param name="xPos">X position.</param>
	/// <param name="zPos">Z position.</param>
	public bool IsCellFree(float xPos, float zPos)
	{
		foreach(TerrainGrid tg in levelGrids)
		{
			TerrainCell tc = tg.GetCell(xPos, zPos);
			
			if(tc != null)
			{
				if(tc.contenu == null)
				{
					return true;
				} 
				else
				{
					return false;
				} 
			}
		}
		// A position with no cell counts as not free.
		return false;
	}

	/// <summary>
	/// Déplace le pointeur de sélection de cellule aux coordonnées x,y,z
	/// </summary>
	/// <param name="cursorPosition">Position du curseur</param>
	public bool UpdateCurrentlyHoveredCell(Vector3 cursorPosition, out TerrainCell hoveredCell)
	{
		// Uses floorAltitude.Value, which throws when the current level had no cell tagged Sol.
		Plane groundPlane = new Plane(Vector3.up , Vector3.up *  levelGrids[WorldManager.instance.currentLevel].floorAltitude.Value);
		// The cursor is a world position, projected to the screen and then cast back as a camera
		// ray onto the floor plane.
		Ray mouseRay = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(cursorPosition));
		float enterDistance = 0.0f;
		
		if(groundPlane.Raycast(mouseRay, out enterDistance))
		{
			TerrainCell closestCell = levelGrids[WorldManager.instance.currentLevel].GetClosestCell(mouseRay.GetPoint(enterDistance));
			if(closestCell == null)
			{
				hoveredCell = null;
				return false;
			}

			// Tracks changes so the hover state is only replaced when a different cell is under
			// the cursor.
			if(closestCell != CurrentlyHoveredCell)
			{
				hasHoveredCellChanged = true;
				CurrentlyHoveredCell = closestCell;
				hoveredCell = closestCell;
				return true;
			}
			else
			{
				hoveredCell = CurrentlyHoveredCell;
				return true;
			}
		}
		hoveredCell = null;
		return false;
	}

	public Path GetNewPath(TerrainCell startCell, TerrainCell endCell)
	{
		pathfinder.SetTerrainGrid(levelGrids [WorldManager.instance.currentLevel]);

		TerrainCell actualEndCellForMove = null;
		// When the pathfinder hands back a substitute end cell, the route is computed a second
		// time toward that cell.
		Path newPath = pathfinder.ComputePath (startCell, endCell, out actualEndCellForMove);

		if(actualEndCellForMove != null)
		{
			newPath = pathfinder.ComputePath(startCell, actualEndCellForMove, out actualEndCellForMove);
		}

		return newPath;
	}


	public void ObstacleMet()
	{
		hasHoveredCellChanged = true;
	}
	
}
