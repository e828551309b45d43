using UnityEngine;
using System.Collections.Generic;


//part of thesis project for path planning using A* algorithm.


//any class with Monobehavior extension will not be serializable in .NET because it interferes with being able to create
//objects under a custom 'new' method.

[ExecuteInEditMode]
public class WaypointNode : MonoBehaviour {

	/// <summary>
	/// Copied from the transform in Start and on every gizmo draw; otherwise moving the node does
	/// not update it.
	/// </summary>
	public Vector3 position; 					//store vector to make node
	public int ID; 								//number that represents the node, store this because it is slower to dig into a class and call a method
	public WaypointNode parent;				//the node's personal parent
	public float F;								//store the sorting value
	public float H;								//store right away the h as well because it has multiple uses
	public float G;								//store the g value for nodeSearch class
	/// <summary>
	/// Must be non-null for OnDrawGizmos, which iterates it unchecked; null entries in it are
	/// skipped.
	/// </summary>
	public List<WaypointNode> neighbors; 			//store a list so that it is quick to find all neighbors and that the neighbors will be sorted (memory takes the cost)
	/// <summary>
	/// Picks gizmo colours: yellow node and red lines when active, green node and yellow lines when
	/// not.
	/// </summary>
	public bool isActive;						//also allows for nodes to be turned off but still keep existing

	public WaypointNode()
	{
		
	}	
	public WaypointNode(Vector3 p, int id, WaypointNode wpParent = null, List<WaypointNode> n = null, float f = 0.0f, float g = 0.0f, float h = 0.0f)
	{
		//position
		position = p;
		//the ID of the node
		ID = id;
		//keep track of how we were able to get to this node
		parent = wpParent;
		//store the neightbors as a list, that way they remain sorted
		neighbors = n;
		//F value, which is value that indicates the shortest distance along the path from start to end
		F = f;
		//G value, which is the actual distance since it is not just an average
		//use a * b * c
		G = g;
		//H value, which is the heuristic calcaulation of the distance between the end and this node
		H = h;
	}

	// Use this for initialization
	void Start () 
	{

        // ExecuteInEditMode also runs Start in the editor. The collider is disabled only in play
        // mode, so it stays on while editing and takes no part in play-time physics or raycasts.
        if(Application.isPlaying)
        {
		//disable the node's collider
		Collider col = GetComponent<Collider>();
		if(col != null)
		{
			col.enabled = false;
			}
		}
		//set our position for initializing
		position = gameObject.transform.position;
	}

	/// <summary>
	/// Editor drawing callback; refreshing position here keeps the node and its lines following the
	/// transform as it is moved.
	/// </summary>
	void OnDrawGizmos()
	{	
		//store the position vector
		position = transform.position;

		//change the color of the node based on active state
		Gizmos.color = isActive ? Color.yellow : Color.green;

		// A one-character name draws the icon "text_<name>.tif". A longer name starting with "A"
		// drops the A, e.g. "A12" uses "text_12.tif". Any other name draws a unit cube, and all
		// are raised 0.5 above the node.
		if (gameObject.name.Length == 1) {
			//set the icon for the node
			//text font size is 32
			//actual size is 0.25cm
			//since 1m is equal to 4 units, 1/4 is the current normalizer
			//1/32 = 0.03125 is then turned into the normalizer for text, 1/4 * 1/32 = 1/128
			Gizmos.DrawIcon (position + new Vector3 (0.0f, 0.5f, 0.0f), "text_" + gameObject.name + ".tif");
		} else if (gameObject.name.StartsWith ("A") && gameObject.name.Length > 1) {
			Gizmos.DrawIcon (position + new Vector3 (0.0f, 0.5f, 0.0f), "text_" + gameObject.name.Substring (1) + ".tif");
		} else {
			//set a regular cube for the node because it is easier
			Gizmos.DrawCube (position + new Vector3 (0.0f, 0.5f, 0.0f), new Vector3 (1.0f, 1.0f, 1.0f));
		}


		//loop through the neighbors and draw lines connecting each node
		foreach (WaypointNode wp in neighbors)
		{
			//draw the line
			if(wp != null)
			{
				//change the color of the line based on active state
				Gizmos.color = isActive ? Color.red : Color.yellow;

				//draw the line between nodes
				Gizmos.DrawLine (position + (Vector3.up * 0.5f), wp.position + (Vector3.up * 0.5f));
			}
		}
	}
}
