/*
 * Names the four corner styles the hexagon drawing code can draw.
 */
namespace LibGeometry
{
    public enum CornType
    {
        Chamfered,
        Rounded,
        Scalloped,
        Cutout
    }
}
