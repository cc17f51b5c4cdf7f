/*
 * Moves an item tile by tile along a looping list of directions. Between steps, SetNextMove checks
 * that the next tile is free, reserves it and starts a step. MoveItem lerps the parent transform
 * and clears the tile left behind once the step is complete. FixPosition stops new steps, and
 * pausing stops all movement.
 */
using UnityEngine;

public class MovingItem : MonoBehaviour, IPausable
{
	/// <summary>
	/// Here up is +x, right is -z, down is -x and left is +z.
	/// </summary>
	public enum Direction { up, right, down, left, none };
	/// <summary>
	/// SetNextMove indexes this list, so it needs at least one entry.
	/// </summary>
	public MovingItem.Direction[] path;
	/// <summary>
	/// This is the step fraction per second, so 0.5 means a step takes 2 s.
	/// </summary>
	public float speed = 0.5f;
	
	private bool isPaused = false;
	private int pathIndex;
	private float t;
	private Vector3 oldPos;
	private Vector3 newPos;
	private bool isMoving;
	private bool isFixed;
	private Direction currentDirection = Direction.up;

	void Start () 
	{
		RegisterToPauseManager ();
		TerrainManager.instance.SetCell(gameObject, CustomMath.RoundToTile(transform.position.x), CustomMath.RoundToTile(transform.position.z));
		// Turns off the capsule collider, so this item receives no mouse clicks through it.
		GetComponent<CapsuleCollider> ().enabled = false;
	}

	void Update ()
	{		
		if (!isPaused)
		{
			if (!isFixed && !isMoving)
			{
				SetNextMove();
			}

			if (isMoving)
			{
				MoveItem();
			}
		}
	}

	void MoveItem()
	{
		// Clamping to 1 is what lets the exact comparison below succeed.
		t = Mathf.Min(t + Time.deltaTime * speed, 1f);
		this.gameObject.transform.parent.transform.localPosition = Vector3.Lerp(oldPos, newPos, t);
		// The transform now sits on the new tile, so the opposite direction points to the tile
		// just left, and null clears it.
		if (t == 1)
		{
			//Reset Surface blocks
			if (currentDirection == Direction.up)
			{
				UpdateSurfaceBlock(Direction.down, null);
			}
			if (currentDirection == Direction.down)
			{
				UpdateSurfaceBlock(Direction.up, null);
			}
			if (currentDirection == Direction.right)
			{
				UpdateSurfaceBlock(Direction.left, null);
			}
			if (currentDirection == Direction.left)
			{
				UpdateSurfaceBlock(Direction.right, null);
			}
			
			t = 0;
			isMoving = false;
		}
	}
	
	void SetMove(Direction direction)
	{		
		isMoving = true;
		
		oldPos = this.gameObject.transform.parent.transform.localPosition;
		
		if (direction == Direction.up)
		{
			newPos = oldPos + new Vector3(1, 0, 0);
			// Runs before the parent moves, so the reserved cell is the one ahead.
			UpdateSurfaceBlock(Direction.up, gameObject);
			currentDirection = Direction.up;
		}
		if (direction == Direction.right)
		{
			newPos = oldPos + new Vector3(0, 0, -1);
			UpdateSurfaceBlock(Direction.right, gameObject);
			currentDirection = Direction.right;
		}
		if (direction == Direction.down)
		{
			newPos = oldPos + new Vector3(-1, 0, 0);
			UpdateSurfaceBlock(Direction.down, gameObject);
			currentDirection = Direction.down;
		}
		if (direction == Direction.left)
		{
			newPos = oldPos + new Vector3(0, 0, 1);
			UpdateSurfaceBlock(Direction.left, gameObject);
			currentDirection = Direction.left;
		}
	}

	/// <summary>
	/// Sets the next move.
	/// </summary>
	public void SetNextMove()
	{
		//Get direction vector
		Vector3 direction = new Vector3 ();

		if (path[pathIndex] == Direction.up)
		{
			direction = new Vector3 (1, 0, 0);
		}
		if (path[pathIndex] == Direction.down)
		{
			direction = new Vector3 (-1, 0, 0);
		}
		if (path[pathIndex] == Direction.right)
		{
			direction = new Vector3 (0, 0, -1);
		}
		if (path[pathIndex] == Direction.left)
		{
			direction = new Vector3 (0, 0, 1);
		}

		//Check blocking rule
		Vector3 targetCell = new Vector3 (CustomMath.RoundToTile(transform.position.x), 
				                          0.0f, 
										  CustomMath.RoundToTile(transform.position.z)) + direction;

		// If the tile is blocked, nothing changes and the same step is retried next frame.
		if (TerrainManager.instance.IsCellFree (targetCell.x, targetCell.z))
		{
			SetMove(path[pathIndex]);
			if (pathIndex + 1 < path.Length)
			{
				pathIndex++;
			}
			else
			{
				// Wraps around, so the path repeats forever.
				pathIndex = 0;
			}
		}
	}

	void UpdateSurfaceBlock (Direction direction, GameObject go)
	{
		Vector3 targetCell = new Vector3(CustomMath.RoundToTile(transform.position.x),
		                                 0.0f,
										 CustomMath.RoundToTile(transform.position.z));
		if (direction == Direction.up)
		{
			targetCell.x = targetCell.x + 1.0f;
		}
		if (direction == Direction.right)
		{
			targetCell.z = targetCell.z - 1.0f;
		}
		if (direction == Direction.down)
		{
			targetCell.x = targetCell.x - 1.0f;
		}
		if (direction == Direction.left)
		{
			targetCell.z = targetCell.z + 1.0f;
		}
		TerrainManager.instance.SetCell (go, targetCell.x, targetCell.z);
	}

	public void FixPosition(bool b)
	{
		this.isFixed = b;
	}

	public void OnPauseGame()
	{
		this.isPaused = true;
	}
	
	public void OnResumeGame()
	{
		this.isPaused = false;
	}
	
	public void RegisterToPauseManager()
	{
		PauseManager.instance.RegisterPausable(this);
	}
}
