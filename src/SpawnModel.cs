/*
 * Serializable record for one spawn entry: index, level, mark, ID, point list and spawn type, each
 * behind a plain property. The private fields carry SerializeField so Unity serializes them.
 * WaveLevel is an auto-property without such a field, so Unity does not serialize it.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnModel
{
    [SerializeField] private int _index;

    [SerializeField] private int _level;

    [SerializeField] private int _mark;

    [SerializeField] private string _id;

    [SerializeField] private string[] _points;

    [SerializeField] private E_SpawnType _type;

    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }

    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    public int Mark
    {
        get { return _mark; }
        set { _mark = value; }
    }

    public string ID
    {
        get { return _id; }
        set { _id = value; }
    }

    public string[] Points
    {
        get { return _points; }
        set { _points = value; }
    }
        
    public E_SpawnType Type
    {
        get { return _type; }
        set { _type = value; }
    }

    public int WaveLevel { get; set; }
}
