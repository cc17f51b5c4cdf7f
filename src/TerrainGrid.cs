using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Classe permettant la gestion du terrain (récupération d'information pour la recherche de chemin et l'IA)
/// </summary>
public class TerrainGrid {
	
	// Elements calculés à partir du terrain
	public float? floorAltitude;
	public float? horizontalOffset;

	// Grille représentant le terrain sous forme de cellules, où chaque case peut contenir un GameObject. Sert pour les calculs de recherches de chemins
	public List<TerrainCell> grid;


	/// <summary>
	/// Initialisation de la grille de cellules à partir du terrain de référence
	/// </summary>
	/// <param name="levelTransform">Transform du terrain de référence.</param>
	public TerrainGrid(Transform levelTransform)
	{
		grid = new List<TerrainCell>();

		Transform[] allChildren = levelTransform.GetComponentsInChildren<Transform> ();
		foreach (Transform child in allChildren)
		{
			// On ajoute les blocs marqués comme étant du sol dans la grille
			if(child.tag == "Sol")
			{
				// x and z are snapped with RoundToTile so that later exact float comparisons in
				// GetCell can match; y is kept as it is.
				grid.Add(new TerrainCell(new Vector3(CustomMath.RoundToTile(child.position.x) , child.position.y,CustomMath.RoundToTile(child.position.z) )));

				//Et on en profite pour récupérer la position en Y de ces blocs (servira pour la position du sol)
				if(floorAltitude == null)
				{
					// Only the first floor block sets the altitude, so every floor block is taken
					// to lie at the same height.
					floorAltitude = child.position.y;
				}			
			}
		}
	}

	/// <summary>
	/// Methode permettant de placer un GameObject dans la grile. Utile pour les calculs de chemins
	/// </summary>
	/// <returns><c>true</c>, si on a correctement placé l'objet, <c>false</c> sinon.</returns>
	public bool SetCell(GameObject go, float xPos, float zPos)
	{
		foreach(TerrainCell tc in grid)
		{
			// Exact float equality: callers must pass coordinates already snapped the same way as
			// the grid was built.
			if(tc.position.x == xPos && tc.position.z == zPos)
			{
				tc.contenu = go;
				return true;
			}
		}
		// False when no floor cell sits at those coordinates; the object is then not recorded
		// anywhere in this grid.
		return false;
	}

	/// <summary>
	/// Retourne la cellule correspondant à la position xPos et zPos
	/// </summary>
	/// <returns>The cell.</returns>
	/// <param name="xPos">X position.</param>
	/// <param name="zPos">Z position.</param>
	public TerrainCell GetCell(float xPos, float zPos)
	{
		foreach(TerrainCell tc in grid)
		{
			if(tc.position.x == xPos && tc.position.z == zPos)
			{
				return tc;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Retourne la cellule correspondant à la gameOject go
	/// </summary>
	/// <returns>La cellule représentant l'objet</returns>
	/// <param name="go">Le GameObject recherché</param>
	public TerrainCell GetCell(GameObject go)
	{
		foreach(TerrainCell tc in grid)
		{
			// Returns the first match; with go null this finds the first empty cell.
			if(tc.contenu == go)
			{
				return tc;
			}
		}
		return null;
	}

	/// <summary>
	/// Retourne la cellule la plus proche de la position passée en paramètre, même en deors du terrain
	/// </summary>
	/// <returns>La cellule la plus proche</returns>
	/// <param name="targetPosition">La position à tester</param>
	public TerrainCell GetClosestCell(Vector3 targetPosition)
	{
		TerrainCell closestCell = null;
		// Starts at 3, so a point three or more units from every cell centre yields null.
		float closestDist = 3;

		foreach(TerrainCell tc in grid)
		{
			// Unit square centred on the cell, e.g. a cell at (2,5) covers x 1.5 to 2.5 and z 4.5
			// to 5.5.
			Rect cell = new Rect(tc.position.x - 0.5f , tc.position.z - 0.5f, 1, 1);
			if(cell.Contains(new Vector2(targetPosition.x, targetPosition.z)) )
			{
				// A point inside a square returns at once, even if an earlier cell was also close.
				return tc;
			}
			else
			{
				if((cell.center - new Vector2(targetPosition.x, targetPosition.z)).magnitude < closestDist)
				{
					closestDist = (cell.center - new Vector2(targetPosition.x, targetPosition.z)).magnitude;
					closestCell = tc;
				}
			}
		}
		return closestCell;
	}

	/// <summary>
	/// Retourne le centre de la cellule virtuelle la plus proche
	/// </summary>
	/// <returns>The center of closest virtual cell.</returns>
	/// <param name="targetPosition">Target position.</param>
	public Vector3 GetClosestVirtualCell(Vector3 targetPosition)
	{
		// Assumes the grid is not empty and that its first cell lies on the tile lattice; each
		// axis is rounded to a whole step from it, e.g. origin x 0.5 and target 2.3 give 2.5.
		Vector3 upLeftCorner = grid[0].position;
		return new Vector3(upLeftCorner.x + Mathf.Round(targetPosition.x - upLeftCorner.x), upLeftCorner.y + Mathf.Round(targetPosition.y - upLeftCorner.y), upLeftCorner.z + Mathf.Round(targetPosition.z - upLeftCorner.z));
	}

	/// <summary>
	/// Retourne la case vide la plus proche. Utile pour la recherche de chemin.
	/// </summary>
	/// <returns>La cette vide la plus proche</returns>
	/// <param name="targetCell">La cellule cible</param>
	public TerrainCell GetClosestEmptyCell(TerrainCell targetCell)
	{
		float? closestDist = null;
		TerrainCell closestEmptyCell = null;
		
		foreach(TerrainCell tc in grid)
		{
			float dist = Vector3.Distance(targetCell.position, tc.position); 
			// A null closestDist makes the comparison false, so the null check is what lets the
			// first cell in; from then on only a strictly closer empty cell wins.
			if(  (dist < closestDist) || (closestDist == null))
			{
				// Occupied cells never become the answer, but an occupied first cell still leaves
				// closestDist null, so scanning continues.
				if(tc.contenu == null)
				{
					closestEmptyCell = tc;
					closestDist = dist;
				}
			}	
		}
		
		// Null when every cell is occupied; the target cell itself is returned if it is empty.
		return closestEmptyCell;
	}

	
	/// <summary>
	/// Retourne la liste des cases voisines de tc. Les cases contenant des GameObjects sont ignorées, sauf la case cible
	/// </summary>
	/// <returns>La liste des cases adjacentes à tc</returns>
	/// <param name="tc">La cellule étudiée</param>
	public List<TerrainCell> GetAdjacentCells(TerrainCell tc, TerrainCell goalCell)
	{					
		List<TerrainCell> adjacentCells = new List<TerrainCell>();

		// The four axis neighbours: up x+1, down x-1, left z+1, right z-1.
		TerrainCell up = GetCell (CustomMath.RoundToTile (tc.position.x + 1), CustomMath.RoundToTile (tc.position.z));
		adjacentCells.Add (up);
		TerrainCell down = GetCell (CustomMath.RoundToTile (tc.position.x - 1), CustomMath.RoundToTile (tc.position.z));
		adjacentCells.Add (down);
		TerrainCell left = GetCell (CustomMath.RoundToTile (tc.position.x), CustomMath.RoundToTile (tc.position.z + 1));
		adjacentCells.Add (left);
		TerrainCell right = GetCell (CustomMath.RoundToTile (tc.position.x), CustomMath.RoundToTile (tc.position.z - 1));
		adjacentCells.Add (right);
		
		// Ajout des mouvements diagonaux
		// On ajoute le mouvement diagonal SSI les deux cases sur les axes existent
		if (up != null && left != null)
		{
			adjacentCells.Add (GetCell (CustomMath.RoundToTile (tc.position.x + 1), CustomMath.RoundToTile (tc.position.z + 1)));
		}
		if (up != null && right != null)
		{
			adjacentCells.Add (GetCell (CustomMath.RoundToTile (tc.position.x + 1), CustomMath.RoundToTile (tc.position.z - 1)));
		}
		if (down != null && left != null)
		{
			adjacentCells.Add (GetCell (CustomMath.RoundToTile (tc.position.x - 1), CustomMath.RoundToTile (tc.position.z + 1)));
		}
		if (down != null && right != null)
		{
			adjacentCells.Add (GetCell (CustomMath.RoundToTile (tc.position.x - 1), CustomMath.RoundToTile (tc.position.z - 1)));
		}
		

		// On élimine les cellules inexistantes
		adjacentCells.RemoveAll(item => item == null);
		
		// On élimine les cellules du terrain qui possèdent un GameplayItem SAUF la cellule goalCell
		adjacentCells.RemoveAll(cell => cell.contenu != null && cell != goalCell );
		
		return adjacentCells;
	}

	/// <summary>
	/// Informe si les deux cellules passées en paramètre sont oui ou non en diagonale
	/// </summary>
	/// <returns><c>true</c> si les cellules forment une diagonale<c>false</c>, <c>false</c> sinon.</returns>
	/// <param name="t1">La première cellule</param>
	/// <param name="t2">La deuxième cellule</param>
	public bool IsDiagonal(TerrainCell t1, TerrainCell t2)
	{
		// Neighbours are 1 apart orthogonally and about 1.414 diagonally; 1.2 lies between them.
		return Vector3.Distance(t1.position, t2.position) > 1.2f;
	}
	
	
	/// <summary>
	/// Remise à zéro des scores des cases contenues dans la grille
	/// </summary>
	public void ClearAllPathScores()
	{
		foreach(TerrainCell tc in grid)
		{
			tc.pathScore = null;
			tc.moveScore = null;
		}
	}


}
