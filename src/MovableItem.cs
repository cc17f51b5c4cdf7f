/*
 * Lets the player drag an item across the tile grid, one tile per step. A press on the item starts
 * a drag, and once the cursor moves past a margin the item subscribes to DragHandleController's
 * hovered-tile event and asks TerrainManager for a path to the hovered cell. Between steps,
 * FollowPath pops one direction, reserves the target cell and frees the old one, and MoveItem then
 * lerps the parent transform at a speed that grows with the cursor's distance. When no drag is in
 * progress and there is no FugueController, the model bobs and spins. Start needs parentObject set
 * first, by Initialize or SetParentObject.
 */
using UnityEngine;

public class MovableItem : MonoBehaviour, IPausable
{
	/// <summary>
	/// In FollowPath, up and down move along x (+1 and -1) and left and right move along z (+1 and
	/// -1); none marks an empty path.
	/// </summary>
	public enum Direction { up, right, down, left, upright, upleft, downright, downleft, none };
	public GameObject model;

	private FugueController fugueController;
	private bool hasControl;
	private bool isPaused;

	/// <summary>
	/// This is the transform that actually moves: the fugue's rootObject or this object's parent.
	/// </summary>
	private Transform parentObject;	
	private Animator movableIconAnimator;
	private float screenDpi;
	/// <summary>
	/// isMoving means the mouse is held on the item; isCurrentlyMoving means a one-tile step is
	/// being animated.
	/// </summary>
	private bool isMoving;
	private bool isCurrentlyMoving;
	/// <summary>
	/// This becomes true once the cursor leaves the grab margin, and it stays true until mouse-up.
	/// </summary>
	private bool canMove;
	/// <summary>
	/// Ensures OnMoved is sent only after the first completed step.
	/// </summary>
	private bool firstMove = true;

	private Direction currentDirection;
	private Vector3 oldPos;
	private Vector3 newPos;
	/// <summary>
	/// This is the fraction of the current step, from 0 to 1.
	/// </summary>
	private float moveTime;
	
	private Vector3 initialItemPosition;
	private Vector3 cursorScreenPosition;
	private float cursorDistance;
	private Vector3 itemScreenPosition;	
	private GameObject currentSurfaceBlock;
	/// <summary>
	/// Multiplied by screenDpi to get the threshold in pixels, so at 160 dpi the cursor must move
	/// more than 48 pixels.
	/// </summary>
	private float moveMarginInCentimeters = 0.3f;
	/// <summary>
	/// Steps per second, scaled between these bounds by cursor distance in MoveItem.
	/// </summary>
	private float minMoveSpeed = 2.0f;
	private float maxMoveSpeed = 20.0f;
	private bool isMovingDiagonal;
	public float verticalAmplitude = 0.2f;
	public float verticalSpeed = 20.0f;
	public float circularSpeed = 25.0f;
	/// <summary>
	/// This is the hover phase, and it starts at 1 so the first Hover call sets up a rising leg.
	/// </summary>
	float t = 1.0f;
	[HideInInspector]public bool hovers = true;
	/// <summary>
	/// This is set for the length of a drag and by FixPosition. It stops the spin and the start of
	/// new hover legs, and makes ToggleMoveCollider do nothing.
	/// </summary>
	private bool isFixed;
	private float startAltitude;
	private float oldAltitude;
	private float newAltitude;
	private bool rising;

	private CapsuleCollider grabCollider;

	private Path currentPath;
	private TerrainCell destinationCell;

	void Start()
	{
		RegisterToPauseManager ();
		movableIconAnimator = parentObject.FindChild ("Icone mouvant").GetComponent<Animator> ();
	}

	public void Initialize()
	{
		fugueController = GetComponent<FugueController>();

		if (fugueController)
		{
			parentObject = fugueController.rootObject;
		}
		else if (parentObject == null)
		{
			parentObject = transform.parent;
		}

		isMoving = false;
		TerrainManager.instance.SetCell (gameObject,
		                                 CustomMath.RoundToTile(parentObject.transform.position.x),
		                                 CustomMath.RoundToTile(parentObject.transform.position.z));

		// Screen.dpi is 0 when the platform cannot report it, so 160 is used instead.
		screenDpi = Screen.dpi == 0 ? 160 : Screen.dpi;
		// This is the model's resting height, the low end of the hover.
		startAltitude = model.transform.localPosition.y;

		grabCollider = GetComponent<CapsuleCollider> ();
	}
	
	void Update ()
	{
		if (!isPaused)
		{
			if (isMoving || isCurrentlyMoving)
			{
				Vector3 cursorWorldPosition = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0f);
				cursorWorldPosition = Camera.main.ScreenToWorldPoint (cursorWorldPosition);

				cursorDistance = GetCursorDistance();
				// The world point under the grab pixel, shifted by how far the item has moved since
				// the grab.
				Vector3 grabWorldPosition = 
					Camera.main.ScreenToWorldPoint(this.itemScreenPosition) + 
						(this.transform.position - initialItemPosition);
				DragHandleController.instance.SetHandlePositions(grabWorldPosition, cursorWorldPosition);
			}

			// Polls the margin until it is crossed; after that, canMove stops the polling.
			if (isMoving && !canMove)
			{
				CheckItemMovement ();
			}

			// A new step is taken only after the previous one has finished animating.
			if (isMoving && !isCurrentlyMoving)
			{
				FollowPath();
			}

			if (!fugueController && !isCurrentlyMoving && hovers)
			{
				Hover();
			}
		

			if (isCurrentlyMoving)
			{
				MoveItem ();
			}

			if (isMoving && fugueController)
			{
				fugueController.ResetIdleTimer();
			}
		}
	}

	void OnMouseDown ()
	{
		if (hasControl)
		{
			// isFixed freezes the hover for the length of the drag.
			isMoving = true;
			isFixed = true;

			// Records the grab so later frames can offset the grab point by how far the item has
			// moved.
			initialItemPosition = this.transform.position;
			itemScreenPosition = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0f);

			WorldManager.instance.ToggleMovableItemsColliders(false);
			CameraPanner.instance.ResetClick();
		}
	}

	void OnMouseUp()
	{
		if (hasControl)
		{
			isMoving = false;
			isFixed = false;

			// Cleared so the next drag must cross the margin again before paths are requested.
			canMove = false;
			DragHandleController.instance.SetBool ("Show", false);
			DragHandleController.instance.SetCursorState (false);

			if (fugueController)
			{
				if (!fugueController.isConducting)
				{
					ToggleMovableIcon (true);
				}
			}
			else
			{
				ToggleMovableIcon (true);
			}

			WorldManager.instance.ToggleMovableItemsColliders(true);
			// Dropping the path stops the item after the step in progress. The unsubscribe pairs
			// with the subscription in CheckItemMovement.
			currentPath = null;
			DragHandleController.instance.OnHoveredTileChanged -= HoveredTileChanged;
		}
	}

	void HoveredTileChanged(TerrainCell hoveredCell)
	{
		if (hoveredCell == null)
		{
			// A null hovered cell clears the path, so the item halts after its current step.
			currentPath = null;
		}
		else
		{
			destinationCell = hoveredCell;
			FindNewPath();
		}
	}

	/// <summary>
	/// Returns the pixel distance from the cursor to the grab pixel, shifted by the item's
	/// on-screen movement. With a grab at (100,100), the item 50 px further right and the cursor at
	/// (150,130), the result is 30.
	/// </summary>
	float GetCursorDistance()
	{
		cursorScreenPosition = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0f);

		return
			Vector3.Distance (cursorScreenPosition,
					itemScreenPosition + (Camera.main.WorldToScreenPoint (transform.position) - Camera.main.WorldToScreenPoint (initialItemPosition)));
	}

	/// <summary>
	/// Returns the cursor's angle around the item on screen, in degrees from -180 to 180, where 0
	/// means the cursor is to the right. It also overwrites itemScreenPosition, which the drag
	/// offsets read.
	/// </summary>
	float GetCursorAngle()
	{
		cursorScreenPosition = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0f);

		itemScreenPosition = Camera.main.WorldToScreenPoint (transform.position);
		Vector3 itemWorldScreenPosition = new Vector3(itemScreenPosition.x, itemScreenPosition.y, 0f);

		float run = cursorScreenPosition.x - itemWorldScreenPosition.x;
		float rise = cursorScreenPosition.y - itemWorldScreenPosition.y;

		return Mathf.Atan2 (rise, run) * Mathf.Rad2Deg;
	}

	void CheckItemMovement()
	{
		if (cursorDistance > moveMarginInCentimeters * screenDpi)
		{
			if (fugueController)
			{
				fugueController.canLaunchWave = false;
			}

			ToggleMovableIcon (false);

			canMove = true;
			// Subscribes once per drag, because canMove stops further calls until OnMouseUp
			// unsubscribes.
			DragHandleController.instance.OnHoveredTileChanged += HoveredTileChanged;
			DragHandleController.instance.SetBool ("Show", true);
			DragHandleController.instance.SetCursorState (true);			
		}
	}

	void FindNewPath()
	{
		Path newPath = TerrainManager.instance.GetNewPath (TerrainManager.instance.GetCell (gameObject), destinationCell);
		// If no path is found, the previous path is kept.
		if (newPath != null)
		{
			currentPath = newPath;
		}
	}

	void FollowPath()
	{
		if (currentPath == null)
		{
			return;
		}

		Direction nextDirection = currentPath.PopNextDirection ();
		if (nextDirection == Direction.none)
		{
			return;
		}

		int deltaX = 0;
		int deltaZ = 0;

		switch (nextDirection)
		{
			case Direction.up:		deltaX = 1;		isMovingDiagonal = false;		break;
			case Direction.down:	deltaX = -1;	isMovingDiagonal = false;		break;
			case Direction.left:	deltaZ = 1;		isMovingDiagonal = false;		break;
			case Direction.right:	deltaZ = -1;	isMovingDiagonal = false;		break;

			case Direction.upleft:		deltaX = 1;		deltaZ = 1;		isMovingDiagonal = true;	break;
			case Direction.upright:		deltaX = 1;		deltaZ = -1;	isMovingDiagonal = true;	break;
			case Direction.downleft:	deltaX = -1;	deltaZ = 1;		isMovingDiagonal = true;	break;
			case Direction.downright:	deltaX = -1;	deltaZ = -1;	isMovingDiagonal = true;	break;
		}

		// MoveInCell reserves the target cell. Only on success is the old cell cleared and the
		// step started.
		if (TerrainManager.instance.MoveInCell (gameObject,
		                                        CustomMath.RoundToTile(parentObject.transform.position.x + deltaX),
		                                        CustomMath.RoundToTile(parentObject.transform.position.z + deltaZ)))
		{
			TerrainManager.instance.SetCell (null,
			                                 CustomMath.RoundToTile(parentObject.transform.position.x),
			                                 CustomMath.RoundToTile(parentObject.transform.position.z));

			this.oldPos = parentObject.localPosition;
			this.newPos = this.oldPos + new Vector3 (deltaX, 0, deltaZ);
			// Must run before parentObject moves, since UpdateSurfaceBlock offsets from the
			// current position.
			UpdateSurfaceBlock (nextDirection, gameObject);
			currentDirection = nextDirection;
			moveTime = 0;
			isCurrentlyMoving = true;
		}
		else
		{
			TerrainManager.instance.ObstacleMet();
			// When blocked, replans from the current cell to the last hovered cell.
			currentPath = TerrainManager.instance.GetNewPath(TerrainManager.instance.GetCell(gameObject), destinationCell);
		}
	}

	void MoveItem()
	{
		if (!isMovingDiagonal)
		{
				// Mathf.Lerp clamps its fraction, so speed peaks when the cursor is 5 inches away.
				// At 160 dpi and 400 px, the fraction is 0.5, the speed is 11 steps per second,
				// and a step takes about 0.09 s.
				moveTime += Time.deltaTime * Mathf.Lerp (minMoveSpeed, maxMoveSpeed, cursorDistance / screenDpi / 5.0f);
		}
		else
		{
				// Dividing by the square root of 2 makes the longer diagonal step take
				// proportionally longer.
				moveTime += Time.deltaTime * Mathf.Lerp (minMoveSpeed, maxMoveSpeed, cursorDistance / screenDpi / 5.0f) / 1.4142f;
		}
			
		parentObject.localPosition = Vector3.Lerp (this.oldPos, this.newPos, moveTime);
		if (moveTime >= 1.0f)
		{
			// Snaps to the tile, because moveTime may overshoot 1.
			parentObject.localPosition = newPos;
			moveTime = 0;
			isCurrentlyMoving = false;
			// Notifies the FugueController, or else the GameplayItem, only after the first
			// finished step.
			if (fugueController && firstMove)
			{
					firstMove = false;
					fugueController.OnMoved ();				
			}			else if (!fugueController && firstMove)
			{
					firstMove = false;
					GetComponent<GameplayItem> ().OnMoved ();
			}
		}
	}

	void UpdateSurfaceBlock (Direction direction, GameObject go)
	{
		Vector3 targetCell = new Vector3(CustomMath.RoundToTile(parentObject.transform.position.x),
		                   0.0f,
		                                 CustomMath.RoundToTile(parentObject.transform.position.z));
		switch (direction)
		{
			case Direction.up: targetCell.x += 1.0f; break;
			case Direction.down: targetCell.x -= 1.0f; break;
			case Direction.left: targetCell.z += 1.0f; break;
			case Direction.right: targetCell.z -= 1.0f; break;
			case Direction.upleft: targetCell.x += 1.0f; targetCell.z += 1.0f; break;
			case Direction.upright: targetCell.x += 1.0f; targetCell.z -= 1.0f; break;
			case Direction.downleft: targetCell.x -= 1.0f; targetCell.z += 1.0f; break;
			case Direction.downright: targetCell.x -= 1.0f; targetCell.z -= 1.0f; break;
		}

		TerrainManager.instance.SetCell (go, targetCell.x, targetCell.z);
	}

	void Hover()
	{
		// Each leg spans t from 0 to 1. With the defaults t grows by 0.2 per second, so a leg
		// lasts 5 s. While isFixed holds, t keeps growing and the model stays at its last leg's
		// end height.
		if (t >= 1.0f && !rising && !isFixed)
		{
			model.transform.localPosition = new Vector3(model.transform.localPosition.x, startAltitude, model.transform.localPosition.z);
			oldAltitude = startAltitude;
			newAltitude = startAltitude + verticalAmplitude;
			t = 0;
			rising = true;
		}
		else if (t >= 1.0f && rising && !isFixed)
		{
			model.transform.localPosition = new Vector3(model.transform.localPosition.x, startAltitude + verticalAmplitude, model.transform.localPosition.z);
			oldAltitude = startAltitude + verticalAmplitude;
			newAltitude = startAltitude;
			t = 0;
			rising = false;
		}
		else
		{
			t += Time.deltaTime * verticalSpeed / 100.0f;
		}

		if (!isFixed)
		{
			model.transform.Rotate(0, circularSpeed * Time.deltaTime, 0);
		}
		model.transform.localPosition = new Vector3(model.transform.localPosition.x, Mathf.Lerp(oldAltitude, newAltitude, Mathf.SmoothStep(0, 1, t)), model.transform.localPosition.z);
	}


	public void ToggleMoveCollider(bool b)
	{
		// Ignored while fixed, so the collider keeps the state it had during a drag.
		if (!isFixed)
		{
			grabCollider.enabled = b;
		}
	}

	public void FixPosition(bool b)
	{
		this.isFixed = b;
	}	

	public void SetParentObject(Transform t)
	{
		this.parentObject = t;
	}

	public void OnPauseGame()
	{
		this.isPaused = true;
		if (movableIconAnimator)
		{
			movableIconAnimator.enabled = false;
		}
	}
	
	public void OnResumeGame()
	{
		this.isPaused = false;
		if (movableIconAnimator)
		{
			movableIconAnimator.enabled = true;
		}
	}
	
	public void RegisterToPauseManager()
	{
		PauseManager.instance.RegisterPausable(this);
	}

	public void GiveControl(bool b)
	{
		hasControl = b;
	}

	public void ToggleMovableIcon(bool b)
	{		
		// Hiding the icon also disables grabbing.
		grabCollider.enabled = b;
		movableIconAnimator.SetBool ("show", b);
	}
}
