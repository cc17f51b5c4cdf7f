/*
 * Draws a drag line between two handle points that are supplied through SetHandlePositions, and
 * snaps the second end onto the terrain cell under it. While the cursor is down, Update asks
 * TerrainManager for the hovered cell, moves a highlight indicator, and eases the second end
 * toward the cell. It raises OnHoveredTileChanged on each change, passing null when the pointer
 * leaves the grid. SetCursorState(false) hides the indicator and clears the hover and snap state.
 */
using UnityEngine;

public class DragHandleController : MonoBehaviour
{
	public delegate void HoverChangeEvent(TerrainCell hoveredCell);
	public event HoverChangeEvent OnHoveredTileChanged;
			
	public static DragHandleController instance { get; private set; }
	
	private Animator animator;
	private LineRenderer lr;
	private GameObject extremite1;
	private GameObject extremite2;
	
	private bool isCursorDown;
	private Transform indicatorTransform;
	private HoveredIndicatorController indicatorController;
	
	private Vector3 handle1Position;
	private Vector3 handle2Position;
	private Vector3 targetHandle2Position;
	private Vector3 initialHandle2Position;
	
	private TerrainCell previousHoveredCell;
	
	private float rayon = 0.7f;
	
	/// <summary>
	/// Vector3.zero means unset, so the next snap starts from the raw handle position. A real
	/// position exactly at the origin is also read as unset.
	/// </summary>
	private Vector3 computedHandle2Position = Vector3.zero;
	/// <summary>
	/// -1 means no snap is running, and values from 0 to 1 track the progress of the current snap.
	/// </summary>
	private float t = -1f;
	private float handleSnapSpeed = 15f;
	
	void Start()
	{
		instance = this;
		
		animator = GetComponent<Animator>();
		lr = GetComponent<LineRenderer>();
		extremite1 = transform.FindChild("extrémité 1").gameObject;
		extremite2 = transform.FindChild("extrémité 2").gameObject;
		
		GameObject indicatorGO = Instantiate(Resources.Load("Prefabs/HoveredTileIndicator",typeof(GameObject))) as GameObject;
		indicatorTransform = indicatorGO.transform;
		indicatorController = indicatorGO.GetComponent<HoveredIndicatorController>();
		
	}
	
	void Update()
	{
		if(isCursorDown)
		{
			UpdateHandlePositions();
		}
	}
	
	public void SetHandlePositions(Vector3 pos1, Vector3 pos2)
	{
		handle1Position = pos1;
		handle2Position = pos2;
	}
	
	void UpdateHandlePositions()
	{
		TerrainCell hoveredCell;
		
		bool validCell = TerrainManager.instance.UpdateCurrentlyHoveredCell(handle2Position, out hoveredCell);
		
		if(validCell)
		{
			if(hoveredCell != null)
			{
				// Only a change of cell restarts the snap. While the same cell stays hovered, the
				// second end stays on that cell instead of following the pointer.
				if(hoveredCell != previousHoveredCell || previousHoveredCell == null)
				{
					indicatorController.SetPosition(hoveredCell.position + Vector3.up * 0.01f);
				                                 
					targetHandle2Position = hoveredCell.position;
					
					if(computedHandle2Position == Vector3.zero)
					{
						computedHandle2Position = handle2Position;
					}
				                                 
					initialHandle2Position = computedHandle2Position;
					t = 0f;
					previousHoveredCell = hoveredCell;
					
					indicatorController.Show();
					
					if(OnHoveredTileChanged != null)
					{
						OnHoveredTileChanged(hoveredCell);
					}
				}
			}
		}
		else
		{
			// Off the grid, the second end follows the pointer directly and any running snap is
			// cancelled.
			computedHandle2Position = handle2Position;
			t = -1f;
			
			// Once, on leaving the grid.
			if(previousHoveredCell != null)
			{
				indicatorController.Hide();
				previousHoveredCell = null;
				
				if(OnHoveredTileChanged != null)
				{
					OnHoveredTileChanged(null);
				}
			}
		}
		
		if (t >= 0f && t < 1f)
		{
			// At speed 15 and 60 fps, t grows by 0.25 per frame, so a snap finishes in four
			// frames. Lerp clamps t, so an overshoot lands exactly on the target.
			t += Time.deltaTime * handleSnapSpeed;
			computedHandle2Position = Vector3.Lerp(initialHandle2Position,targetHandle2Position,t);
		}
			
		Vector3 localHandle1Pos = transform.InverseTransformPoint(handle1Position);
		localHandle1Pos.z = -30.05f;
		extremite1.transform.localPosition = localHandle1Pos;
		
		
		Vector3 localHandle2Pos = transform.InverseTransformPoint(computedHandle2Position);
		localHandle2Pos.z = -30.1f;
		extremite2.transform.localPosition = localHandle2Pos;
		
		
		lr.SetPosition(0, transform.TransformPoint(localHandle1Pos));
		// The line stops 0.7 units short of the second end, measured toward the first end.
		// MoveTowards never passes the first end when the two are closer than that.
		lr.SetPosition(1, Vector3.MoveTowards(transform.TransformPoint(localHandle2Pos), transform.TransformPoint(localHandle1Pos),rayon));
	}
	
	// -----------------------------------
	// PUBLIC FUNCTIONS
	
	public void SetBool(string name, bool value)
	{
		animator.SetBool(name ,value);
	}
	
	public void SetCursorState(bool b)
	{
		isCursorDown = b;
		
		if(!isCursorDown)
		{
			indicatorController.Hide();
			indicatorController.InitializePosition();
			previousHoveredCell = null;
			computedHandle2Position = Vector3.zero;
		}
	}
}
