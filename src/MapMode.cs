/*
 * Map modes; Elevator is 3, so no member has the value 2.
 */
using System;

[Serializable()]
public enum MapMode
{
    Chapter = 0,
    Infinity = 1,
    Elevator = 3,
}
