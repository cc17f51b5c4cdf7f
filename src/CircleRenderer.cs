/*
 * Draws a flat ring in the XZ plane with a LineRenderer and rebuilds its 100 points whenever
 * diameter changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircleRenderer : MonoBehaviour
{
	public float diameter;
	private LineRenderer lr;
	private List<Vector3> points;
	
	int vertex = 100;
	/// <summary>
	/// Starts at -1 so the first Update pushes the points even when diameter is 0.
	/// </summary>
	float lastDiameter = -1;

	void Awake()
	{
		lr = gameObject.GetComponent<LineRenderer>();
		
		points = new List<Vector3>();
		
		InitPoints();
		
		lr.SetVertexCount(vertex);
	}

	void Update()
	{
		if(diameter != lastDiameter)
		{
			InitPoints();
			
			for(int i = 0; i < vertex; i++)
			{
				lr.SetPosition(i, points[i]);	
			}
			
			lastDiameter = diameter;
		}
	}
	
	void InitPoints()
	{
		points.Clear();

		// Each point lies diameter units from the centre, with sine on x and cosine on z.
		for(int i = 1; i <= vertex - 1; i++)
		{
			// Float division: steps of 360 / 99 degrees, so the 99 points end on a full turn.
			points.Add(new Vector3(diameter * Mathf.Sin(i * 360f / (vertex - 1) * Mathf.Deg2Rad), 
			                       		  0,
			                       diameter * Mathf.Cos(i * 360f / (vertex - 1) * Mathf.Deg2Rad)));
		}

		// Repeats the i = 1 point so the line closes into a full ring of 100 vertices.
		points.Add(new Vector3(diameter * Mathf.Sin(360f / (vertex - 1) * Mathf.Deg2Rad), 
		                       0,
		                       diameter * Mathf.Cos(360f / (vertex - 1) * Mathf.Deg2Rad)));
	}
	
	// -----------------------------------
	// PUBLIC FUNCTIONS
	
	public void ChangeColor(Color c)
	{
		lr.SetColors(c,c);
	}
}
