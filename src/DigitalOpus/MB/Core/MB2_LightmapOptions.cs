/*
 * Four lightmapping and UV2 handling choices, implicitly numbered 0 to 3.
 */
namespace DigitalOpus.MB.Core
{
    public enum MB2_LightmapOptions {
        preserve_current_lightmapping,
        ignore_UV2,
        copy_UV2_unchanged,
        generate_new_UV2_layout
    }
}
