// Stand-in for the FORGE3D effects asset's beam component (global namespace, as src uses it), own code.
// F3DFXType is the asset's own file beside this one (F3DFXType.cs).
using UnityEngine;

public class F3DBeam : MonoBehaviour
{
    public F3DFXType fxType;
}
