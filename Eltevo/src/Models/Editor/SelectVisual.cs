/*
 * Draws the selection outline for the chosen tile on a VisualsCanvas. SelVisualForEdit picks a
 * drawing routine from the pattern mode and lattice tag. Each routine scales the pens by zoom,
 * clears the canvas and renders one DrawingVisual through the ISelectionGeo helper; the
 * plain-rectangle routine clears the canvas before checking for a null tile. When the tile's
 * origin lies left of (or for some shapes above) the canvas, a second copy is drawn shifted by the
 * canvas width or height, so the wrapped part shows on the opposite edge. Each drawn call replaces
 * the previous selection.
 */
using System.Windows;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;
using LibGeometry.SelectionGeometry;
using System.Windows.Media;

namespace Eltevo.Models.Editor
{
    /// <summary>
    /// 選択ビジュアル操作
    /// LibGeometry.dll の選択ビジュアル関数を利用する。
    /// System.Windows.Media.DrawingVisual のインスタンスを作成 → 選択ビジュアル描画 →
    /// → 追加 → ... 連続して作成する処理を作成する。
    /// -------------
    /// Pattern Mode
    /// 0: 1001 
    /// 1: dropdown list
    /// 2: Lattice
    /// -------------
    /// Lattice Pattern
    /// "N1001", "二等辺三角形・正三角形"
    /// "N1002", "三角形（直角三角形）"
    /// "N1003", "三角形（二等辺三角形・正三角形）"
    /// "N2001", "五角形（Ｃａｉｒｏ　５角形）"
    /// "N3001", "六角形（フラット型６角形）"
    /// </summary>
    public class SelectVisual : ISelectVisual
    {
        /// <summary>
        /// 選択ビジュアル用の関数インスタンスを生成する
        /// </summary> 
        readonly ISelectionGeo _Geo;
        public SelectVisual()
        {
            // One helper instance is shared by every drawing call on this object.
            _Geo = new SelectionGeo();
        }

        /// <summary>
        /// 現在選択中のビジュアルを取得 → 再描画
        /// 必要に応じて繋がったビジュアルの左 or 上に表示するようにする。
        /// </summary>
        public void SelVisualForEdit(VisualsCanvas selCanvas, PqVisual targetVis, double numZoomValue,
                                        int selectedPatternTypeIdx, string patternTag, int boardW, int boardH)
        {
            // パターンモードに応じて選択ビジュアルを画面に表示する
            // 描画位置は対角線の起点から
            switch (selectedPatternTypeIdx)
            {
                // Modes 0 and 1 both draw the plain rectangle.
                case 0:
                    // 「1001」は ソリッド四角
                    SelectP1001(selCanvas, targetVis, numZoomValue);
                    break;
                case 1:
                    // 「1001」は ソリッド四角
                    SelectP1001(selCanvas, targetVis, numZoomValue);
                    break;
                // Mode 2 dispatches on the lattice tag; an unknown tag draws nothing and, because
                // no routine runs, leaves the previous selection on the canvas.
                case 2:
                    // 連結用パターンを選択している場合
                    if (patternTag == "N1001")
                    // 三角形（二等辺三角形・正三角形）
                        SelectN1001(selCanvas, targetVis, numZoomValue, boardW);
                    else if (patternTag == "N1002")
                    // 三角形（直角三角形）
                        SelectN1002(selCanvas, targetVis, numZoomValue);
                    else if (patternTag == "N1003")
                    // 三角形（二等辺三角形・正三角形）
                        SelectN1003(selCanvas, targetVis, numZoomValue);
                    else if (patternTag == "N2001")
                    // 五角形（Ｃａｉｒｏ　５角形）
                        SelectN2001(selCanvas, targetVis, numZoomValue, boardW);
                    else if (patternTag == "N3001")
                    // 六角形（フラット型６角形）
                        SelectN3001(selCanvas, targetVis, numZoomValue, boardW);
                    break;
                // Any other mode index also leaves the canvas unchanged.
                default:
                    break;
            }
        }

        /// <summary>
        /// 選択ビジュアル - 四角形 solid Rectangle
        /// ① 対象矩形を求める
        /// ② 矩形作成 → 対角線設定 → ボード外の場合は描画位置をボードの内側に調整
        ///    四隅が対象の場合、「隅の対角線」が描画される。
        /// </summary>
        private void SelectP1001(VisualsCanvas selCanvas, PqVisual targetVis, double numZoomValue)
        {
            // Zoom arrives as a percentage, e.g. 150 becomes 1.5 before the pens are built.
            numZoomValue /= 100;

            // 既存描画要素をクリアする。
            selCanvas?.RemoveAllVisuals();
            //// Control / 任意矩形描画
            PqVisual vis = new PqVisual();
            //矩形描画用のペンを作成
            Pen pen = UtilsPen.SelectionPenSolid(numZoomValue);
            Pen penDashDot = UtilsPen.SelectionPenDash(numZoomValue);

            //// Rect
            bool isBoardIn = true;
            // The canvas has already been cleared, so a null target ends with an empty selection
            // rather than the old one.
            if (targetVis == null)
            {
                return;
            }
            double _w = targetVis.W;
            double _h = targetVis.H;
            // Position comes from the visual's descendant bounds, whereas the lattice routines
            // read VisualRectX/Y.
            System.Windows.Point pt = new System.Windows.Point(targetVis.DescendantBounds.Location.X,
                                                targetVis.DescendantBounds.Location.Y);
            // pt2 stays at 0,0 unless the rectangle overhangs an edge; in that case it is never
            // drawn.
            System.Windows.Point pt2 = new System.Windows.Point(0, 0);
            Rect rct = new Rect(pt.X, pt.Y, _w, _h);
            //ボードの外に蜂の巣が描画されている場合にボードの内側に描画する調整
            if (pt.X < 0 || pt.Y < 0)
            {
                // Example: X -30 on an 800-wide canvas gives a copy at X 770, same Y. The int cast
                // truncates, so -30.5 gives 769.
                if (pt.X < 0)
                {   // X方向に飛び出ている場合
                    isBoardIn = false;
                    // With a null canvas pt2.X keeps 0 while pt2.Y still copies pt.Y.
                    if (selCanvas != null)
                        pt2.X = (int)(pt.X + selCanvas.Width);
                    pt2.Y = pt.Y;
                }
                // If X and Y are both negative, this branch runs last and resets pt2.X to the
                // unshifted pt.X. Example: (-20,-10) on an 800x600 canvas ends at (-20,590), so
                // only the vertical copy is wrapped.
                if (pt.Y < 0)
                {   // Y方向に飛び出ている場合
                    isBoardIn = false;
                    pt2.X = pt.X;
                    if (selCanvas != null)
                        pt2.Y = (int)(pt.Y + selCanvas.Height);
                }
            }

            // Rect2:Transform Rect
            Rect rct2 = new Rect(pt2.X, pt2.Y, _w, _h);
            // Both rectangles go into one DrawingVisual, so the canvas holds a single selection
            // element.
            using (DrawingContext dc = vis.RenderOpen())
            {
                if (isBoardIn)
                {
                    _Geo.SimpleRect(dc, rct, pen: pen, penD: penDashDot);
                }
                else
                {
                    // Off-canvas case: the original, partly outside, plus the wrapped copy.
                    _Geo.SimpleRect(dc, rct, pen: pen, penD: penDashDot);
                    _Geo.SimpleRect(dc, rct2, pen: pen, penD: penDashDot);
                }
                // The visual is added while the context is still open; its drawing is committed
                // when the using block disposes the context.
                selCanvas?.AddVisual(vis); // コントロールに表示する矩形を追加
            }
        }

        /// <summary>
        /// 選択ビジュアルを描画
        /// 「二等辺三角形・正三角形」を選択している場合
        /// </summary>
        private void SelectN1001(VisualsCanvas selCanvas, PqVisual vis,
                                    double numZoomValue, int boardW)
        {
            // Same zoom scaling as the rectangle routine. Unlike that routine, selCanvas and vis
            // must be non-null here, since both are used without checks.
            numZoomValue /= 100;
            selCanvas.RemoveAllVisuals();

            PqVisual renderV = new PqVisual();

            //矩形描画用のペンを作成
            Pen pen = UtilsPen.SelectionPenSolid(numZoomValue);
            Pen penDashDot = UtilsPen.SelectionPenDash(numZoomValue);

            double _w = vis.W;
            double _h = vis.H;
            // VisualPosId and boardW are passed unchanged to the helper with each rectangle.
            int posID = vis.VisualPosId;
            int bw = boardW;

            // The rectangle comes from VisualRectX/Y and the visual's W and H.
            System.Windows.Point pt = new System.Windows.Point(vis.VisualRectX, vis.VisualRectY);
            System.Windows.Point pt2 = new System.Windows.Point(0, 0);
            Rect rct = new Rect(pt.X, pt.Y, _w, _h);

            bool isBoardIn = true;
            //ボードの外に蜂の巣が描画されている場合にボードの内側に描画する調整
            if (pt.X < 0)
            {   // X方向に飛び出ている場合
                // Triangles wrap only a horizontal overhang; a negative Y draws just the original
                // shape.
                isBoardIn = false;
                pt2.X = (int)(pt.X + selCanvas.Width);
                pt2.Y = pt.Y;
            }
            // When the shape is inside, rct2 is built at 0,0 but never drawn.
            Rect rct2 = new Rect(pt2.X, pt2.Y, _w, _h);

            using (DrawingContext dc = renderV.RenderOpen())
            {
                if (isBoardIn)
                {
                    _Geo.SimpleTrigonEquilateral(dc, rct, pen, penD: penDashDot, bw, posID);
                }
                else
                {
                    // Both copies share the same position id and board width; only the rectangle
                    // differs.
                    _Geo.SimpleTrigonEquilateral(dc, rct, pen, penD: penDashDot, bw, posID);
                    _Geo.SimpleTrigonEquilateral(dc, rct2, pen, penD: penDashDot, bw, posID);
                }
                selCanvas.AddVisual(renderV);
            }
        }

        /// <summary>
        /// 選択ビジュアルを描画
        /// 「三角形（直角三角形）」を選択している場合
        /// </summary>
        private void SelectN1002(VisualsCanvas selCanvas, PqVisual vis,
                                    double numZoomValue)
        {
            numZoomValue /= 100;
            // Clearing precedes all other work, so an exception later in this method leaves the
            // canvas empty.
            selCanvas.RemoveAllVisuals();

            PqVisual renderV = new PqVisual();

            //矩形描画用のペンを作成
            Pen pen = UtilsPen.SelectionPenSolid(numZoomValue);
            Pen penDashDot = UtilsPen.SelectionPenDash(numZoomValue);

            double _w = vis.W;
            double _h = vis.H;
            // Right triangles need only the position id; no board width is passed to the helper.
            int posID = vis.VisualPosId;

            System.Windows.Point pt = new System.Windows.Point(vis.VisualRectX, vis.VisualRectY);
            System.Windows.Point pt2 = new System.Windows.Point(0, 0);
            Rect rct = new Rect(pt.X, pt.Y, _w, _h);

            bool isBoardIn = true;
            //ボードの外に蜂の巣が描画されている場合にボードの内側に描画する調整
            if (pt.X < 0)
            {   // X方向に飛び出ている場合
                // Example: VisualRectX -40 on an 800-wide canvas gives a copy at X 760 with the
                // same Y.
                isBoardIn = false;
                pt2.X = (int)(pt.X + selCanvas.Width);
                pt2.Y = pt.Y;
            }
            Rect rct2 = new Rect(pt2.X, pt2.Y, _w, _h);

            using (DrawingContext dc = renderV.RenderOpen())
            {
                if (isBoardIn)
                {
                    _Geo.SimpleTrigonRight(dc, rct, pen, penD: penDashDot, posID);
                }
                else
                {
                    _Geo.SimpleTrigonRight(dc, rct, pen, penD: penDashDot, posID);
                    _Geo.SimpleTrigonRight(dc, rct2, pen, penD: penDashDot, posID);
                }
                // One visual holding one or two triangles replaces whatever the canvas showed.
                selCanvas.AddVisual(renderV);
            }
        }

        /// <summary>
        /// 選択ビジュアルを描画
        /// 「三角形（二等辺三角形・正三角形）」を選択している場合
        /// </summary>
        private void SelectN1003(VisualsCanvas selCanvas, PqVisual vis,
                                    double numZoomValue)
        {
            numZoomValue /= 100;
            selCanvas.RemoveAllVisuals();

            PqVisual renderV = new PqVisual();

            //矩形描画用のペンを作成
            Pen pen = UtilsPen.SelectionPenSolid(numZoomValue);
            Pen penDashDot = UtilsPen.SelectionPenDash(numZoomValue);

            double _w = vis.W;
            double _h = vis.H;
            // Like the right triangle, this variant passes the position id but not the board
            // width.
            int posID = vis.VisualPosId;

            System.Windows.Point pt = new System.Windows.Point(vis.VisualRectX, vis.VisualRectY);
            System.Windows.Point pt2 = new System.Windows.Point(0, 0);
            Rect rct = new Rect(pt.X, pt.Y, _w, _h);

            bool isBoardIn = true;
            //ボードの外に蜂の巣が描画されている場合にボードの内側に描画する調整
            if (pt.X < 0)
            {   // X方向に飛び出ている場合
                // Only a horizontal overhang is wrapped; pt2.Y copies pt.Y unchanged.
                isBoardIn = false;
                pt2.X = (int)(pt.X + selCanvas.Width);
                pt2.Y = pt.Y;
            }
            Rect rct2 = new Rect(pt2.X, pt2.Y, _w, _h);

            using (DrawingContext dc = renderV.RenderOpen())
            {
                if (isBoardIn)
                {
                    _Geo.SimpleTrigonIsosceles(dc, rct, pen, penD: penDashDot, posID);
                }
                else
                {
                    _Geo.SimpleTrigonIsosceles(dc, rct, pen, penD: penDashDot, posID);
                    // The wrapped copy uses the same helper call, shifted right by the canvas
                    // width.
                    _Geo.SimpleTrigonIsosceles(dc, rct2, pen, penD: penDashDot, posID);
                }
                selCanvas.AddVisual(renderV);
            }
        }

        /// <summary>
        /// 選択ビジュアルを描画
        /// 「五角形（Ｃａｉｒｏ　５角形）」を選択している場合
        /// </summary>
        private void SelectN2001(VisualsCanvas mCtrlPanel, PqVisual vis,
                                    double numZoomValue, int boardW)
        {
            numZoomValue /= 100;
            // mCtrlPanel is cleared and receives the new visual, as selCanvas does in the other
            // routines.
            mCtrlPanel.RemoveAllVisuals();

            PqVisual renderV = new PqVisual();

            //矩形描画用のペンを作成
            Pen pen = UtilsPen.SelectionPenSolid(numZoomValue);
            Pen penDashDot = UtilsPen.SelectionPenDash(numZoomValue);

            double _w = vis.W;
            double _h = vis.H;
            // Cairo pentagons pass both the board width and the position id to the helper.
            int posID = vis.VisualPosId;

            System.Windows.Point pt = new System.Windows.Point(vis.VisualRectX, vis.VisualRectY);
            System.Windows.Point pt2 = new System.Windows.Point(0, 0);
            Rect rct = new Rect(pt.X, pt.Y, _w, _h);

            bool isBoardIn = true;
            //ボードの外に蜂の巣が描画されている場合にボードの内側に描画する調整
            if (pt.X < 0)
            {   // X方向に飛び出ている場合
                isBoardIn = false;
                // Same horizontal-only wrap as the triangles: the copy moves right by the canvas
                // width, truncated to an int.
                pt2.X = (int)(pt.X + mCtrlPanel.Width);
                pt2.Y = pt.Y;
            }
            Rect rct2 = new Rect(pt2.X, pt2.Y, _w, _h);

            using (DrawingContext dc = renderV.RenderOpen())
            {
                if (isBoardIn)
                {
                    _Geo.SimplePentagonCairo(dc, rct, pen, penD: penDashDot, boardW, posID);
                }
                else
                {
                    _Geo.SimplePentagonCairo(dc, rct, pen, penD: penDashDot, boardW, posID);
                    // The original and the shifted copy go into the same visual.
                    _Geo.SimplePentagonCairo(dc, rct2, pen, penD: penDashDot, boardW, posID);
                }
                mCtrlPanel.AddVisual(renderV);
            }
        }

        /// <summary>
        /// 選択ビジュアルを描画
        /// 「六角形（フラット型６角形）」を選択している場合
        /// </summary>
        private void SelectN3001(VisualsCanvas mCtrlPanel, PqVisual vis,
                                            double numZoomValue, int boardW)
        {
            numZoomValue /= 100;
            //選択ビジュアルを画面に表示する。
            //① 取得したビジュアルを画面のクリア
            mCtrlPanel.RemoveAllVisuals();

            PqVisual renderV = new PqVisual();

            // ペンを作成
            Pen pen = UtilsPen.SelectionPenSolid(numZoomValue);
            Pen penDashDot = UtilsPen.SelectionPenDash(numZoomValue);

            double _w = vis.W;
            // No position id is read; hexagons pass only the board width to the helper.
            double _h = vis.H;

            System.Windows.Point pt = new System.Windows.Point(vis.VisualRectX, vis.VisualRectY);
            System.Windows.Point pt2 = new System.Windows.Point(0, 0);
            Rect rct = new Rect(pt.X, pt.Y, _w, _h);

            bool isBoardIn = true;
            //ボードの外に蜂の巣が描画されている場合にボードの内側に描画する調整
            if (pt.X < 0 || pt.Y < 0)
            {
                // Unlike the triangle and pentagon routines, a vertical overhang also wraps, by
                // the canvas height.
                if (pt.X < 0)
                {   // X方向に飛び出ている場合
                    isBoardIn = false;
                    pt2.X = (int)(pt.X + mCtrlPanel.Width);
                    pt2.Y = pt.Y;
                }
                if (pt.Y < 0)
                {   // Y方向に飛び出ている場合
                    // As in the rectangle routine, negative X and Y together keep only this
                    // vertical copy, because pt2.X is reset to pt.X.
                    isBoardIn = false;
                    pt2.X = pt.X;
                    // Example: Y -25 on a 600-high canvas gives a copy at Y 575.
                    pt2.Y = (int)(pt.Y + mCtrlPanel.Height);
                }
            }
            Rect rct2 = new Rect(pt2.X, pt2.Y, _w, _h);
            using (DrawingContext dc = renderV.RenderOpen())
            {
                if (isBoardIn)
                {
                    _Geo.SimpleHexagonFlat(dc, rct, pen, penD: penDashDot, boardW);
                }
                else
                {
                    _Geo.SimpleHexagonFlat(dc, rct, pen, penD: penDashDot, boardW);
                    // The second hexagon lands at the wrapped position on the opposite edge.
                    _Geo.SimpleHexagonFlat(dc, rct2, pen, penD: penDashDot, boardW);
                }
                mCtrlPanel.AddVisual(renderV);
            }
        }
    }
}
