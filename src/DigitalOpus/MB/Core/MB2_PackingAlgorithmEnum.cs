/*
 * Chooses UnitysPackTextures (0) or MeshBakerTexturePacker (1) for packing textures.
 */
namespace DigitalOpus.MB.Core
{
    public enum MB2_PackingAlgorithmEnum
    {
        UnitysPackTextures,
        MeshBakerTexturePacker
    }
}
