using UnityEngine;
using System.Collections.Generic;

//part of thesis project for path planning using A* algorithm.
//any class with Monobehavior extension will not be serializable in .NET because it interferes with being able to create
//objects under a custom 'new' method.

/// <summary>
/// For path finding nodes the idea of 'velocity' will be added to disallow the agent from following pathway
/// that it shouldn't be able to access
/// </summary>
public class WaypointListNode
{
    public Vector3 position;                    //store vector to make node
    public int ID;                              //number that represents the node, store this because it is slower to dig into a class and call a method
    public WaypointListNode parent;               //the node's personal parent
    public float F;                             //store the sorting value
    public float H;                             //store right away the h as well because it has multiple uses
    public float G;                             //store the g value for nodeSearch class
    /// <summary>
    /// Neighbors are scene WaypointNode components, not list nodes, so stepping from this node
    /// yields WaypointNode objects.
    /// </summary>
    public List<WaypointNode> neighbors;          //store a list so that it is quick to find all neighbors and that the neighbors will be sorted (memory takes the cost)
    public bool active;                         //also allows for nodes to be turned off but still keep existing
    public int sortedIndex = -1;                //the index of the node as it currently sits in the sorted List, if -1, not in list

    /// <summary>
    /// Leaves position zero, neighbors and parent null, and sortedIndex at -1; the caller fills the
    /// fields.
    /// </summary>
    public WaypointListNode()
    {

    }

    /// <summary>
    /// Optional arguments default to no parent, no neighbor list and zero costs. sortedIndex stays
    /// -1, meaning not yet in the sorted list.
    /// </summary>
    public WaypointListNode(Vector3 p, int id, WaypointListNode wpParent = null, List<WaypointNode> n = null, float f = 0.0f, float g = 0.0f, float h = 0.0f)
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

    private void Start()
    {
    }

}
