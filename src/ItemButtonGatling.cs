/*
 * Switches back to the previous weapon Cooldown seconds after a successful use.
 */
using UnityEngine;

public class ItemButtonGatling : ItemButtonWeapon
{
    protected override void done()
    {
        base.done();

        PersistentCoroutine.Timer(Cooldown, OnStop).Start();
    }
}
