/*
 * Serializable reward made of a type, an id and an amount, with a readable label.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionReward
{
    public enum Type
    {
        Coin,
        Diamond,
        Exp,
        Item,
        Fragment
    }

    public Type type;
    public string id;
    public int value;

    public MissionReward(Type t, string name, int count)
    {
        type = t;
        id = name;
        value = count;
    }

    public override string ToString()
    {
        // Items show their id and other types show their type name: an Item with id "gem" and
        // value 2 gives "gem: 2".
        return string.Format("{0}: {1}", type == Type.Item ? id : type.ToString(), value);
    }
}
