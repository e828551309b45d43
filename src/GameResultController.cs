using UnityEngine;

/// <summary>
/// A level's result screen with the drops the level gave (VictoryResultController,
/// GameoverResultController).
/// </summary>
public abstract class GameResultController : MonoBehaviour
{
    public DropResultController DropResultController;
}
