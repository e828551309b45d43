// Stand-in for the FORGE3D effects asset's beam component (global namespace, as src uses it), own code.
// F3DFXType is the game's own copy in src/F3DFXType.cs.
using UnityEngine;

public class F3DBeam : MonoBehaviour
{
    public F3DFXType fxType;
}
