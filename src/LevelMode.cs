/*
 * Level modes numbered 0 to 3, where Normal is 0 and so the default.
 */
using System;

[Serializable]
public enum LevelMode {
    Normal = 0,
    Zombie = 1,
    Trial = 2,
    Fruit = 3,
}
