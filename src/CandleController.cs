/*
 * When the candle starts lit, this spawns a flame as a child at local z 0.3. If the candle also
 * emits light, it spawns a light at the flame's world position.
 */
using UnityEngine;

public class CandleController : MonoBehaviour
{
	public GameObject flamePrefab;
	public GameObject lightPrefab;

	public bool isLit = true;
	public bool isEmittingLight = true;

	// Use this for initialization
	void Awake()
	{
		if ( isLit )
		{
			GameObject flame = Instantiate( flamePrefab ) as GameObject;
			flame.transform.parent = transform;
			flame.transform.localPosition = new Vector3( 0, 0, .3f );

			if ( isEmittingLight )
			{
				GameObject lightObj = Instantiate( lightPrefab ) as GameObject;
				// The light is parented under the sibling named "Lueurs". The candle's parent must
				// have that child, or Find returns null here.
				lightObj.transform.parent = transform.parent.Find( "Lueurs" ).transform;
				lightObj.transform.position = flame.transform.position;
			}
		}
	}
}
