namespace DigitalOpus.MB.Core
{
    /// <summary>
    /// bakeIntoSceneObject is 0, the default. Each member names where the baked output goes.
    /// </summary>
    public enum MB2_OutputOptions
    {
        bakeIntoSceneObject,            //outputs a mesh component and materials to the scene
        bakeMeshAssetsInPlace,      //outputs a prefab and materials and pack materials into a texture atlas in the the sceen or project
        bakeIntoPrefab                  //outputs a mesh to the project folder and packs materials into a texture atlas
    }
}
