using Eltevo.Models.Visuals;

namespace Eltevo.Models.Editor
{
    /// <summary>
    /// Draws the selection outline of the picked tile on an overlay canvas.
    /// </summary>
    public interface ISelectVisual
    {
        void SelVisualForEdit(VisualsCanvas selCanvas, PqVisual targetVis, double numZoomValue,
                                int selectedPatternTypeIdx, string patternTag, int boardW, int boardH);
    }
}
