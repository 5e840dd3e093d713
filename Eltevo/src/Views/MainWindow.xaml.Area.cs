/*
 * Computes the layout size and piece count of the selected pattern. It works from the board width
 * and height, the gaps, the interior-element settings and the column and row counts held on the
 * window. CalcArea branches on the Id of SelectedPatternMenuItem. It writes BlockW and BlockH for
 * one repeated block, AreaW and AreaH for the whole ColVal by RowVal grid, and the piece count as
 * text in StrElCount. SetFixedValues takes a pattern tag and overwrites BoardH with a value
 * derived from BoardW, for most tags the same rounded cell size that CalcArea divides out of
 * BoardW. Neither method calls the other; they share state only through these window properties.
 */
using Syncfusion.Windows.Shared;
using System;
using System.ComponentModel;

namespace Eltevo.Views
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : ChromelessWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// 계산
        /// </summary>
        private void CalcArea()
        {
            // With no selected pattern the method returns before any output is touched, so BlockW,
            // BlockH, AreaW, AreaH and StrElCount keep their previous values. The same holds for
            // an Id that matches none of the branches below, since there is no final else.
            if (SelectedPatternMenuItem is null) return;

            // 1열 패턴
            if (SelectedPatternMenuItem.Id == "P1001" ||
                SelectedPatternMenuItem.Id == "P1002" ||
                SelectedPatternMenuItem.Id == "P1003" ||
                SelectedPatternMenuItem.Id == "P1004" ||
                SelectedPatternMenuItem.Id == "P1005" ||
                SelectedPatternMenuItem.Id == "P1006")
            {
                // Patterns P1001 to P1006 share one rule: a block is the board plus its gap on
                // each axis. For example, BoardW 100, BoardH 50, GapX 4 and GapY 2 give a 104 by
                // 52 block.
                BlockW = BoardW + GapX;
                BlockH = BoardH + GapY;
                // The cast binds to BlockW alone, so any fraction is dropped before multiplying.
                // With the block above and ColVal 3, RowVal 2, the area is 312 by 104 and the
                // count is 6.
                AreaW = (int)BlockW * ColVal;
                AreaH = (int)BlockH * RowVal;
                // 블록 개수
                int count = ColVal * RowVal;
                StrElCount = count.ToString();
            }

            // 2열 패턴
            // 방각무늬 1
            else if (SelectedPatternMenuItem.Id == "P2001")
            {
                // The board width is split into InteriorElIdx cells with Math.Round, whose default
                // is round-half-to-even. BoardW 100 and InteriorElIdx 3 give 33.33, so gridW is
                // 33; SetFixedValues writes this same value to BoardH for P2001 and P2002.
                int gridW = (int)System.Math.Round((double)BoardW / (double)InteriorElIdx);
                // Each of the InteriorElIdx cells adds one GapX, so gridW 33 and GapX 2 give a
                // block 3 × 35 = 105 wide and one cell, 35, high. The height here also uses GapX,
                // not GapY.
                BlockW = (int)((gridW * InteriorElIdx) + (GapX * InteriorElIdx));
                BlockH = (int)(gridW + GapX);
                AreaW = (int)BlockW * ColVal;
                // Both area sides are multiples of BlockW, 105 × ColVal by 105 × RowVal in the
                // example; BlockH does not enter the area.
                AreaH = (int)BlockW * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * InteriorElIdx;
                StrElCount = count.ToString();
            }
            // 방각무늬 2
            else if (SelectedPatternMenuItem.Id == "P2002")
            {
                int gridW = (int)System.Math.Round((double)BoardW / (double)InteriorElIdx);
                // a is two extra cells with their gaps, (33 + 2) × 2 = 70 in the example above,
                // added to the P2001 block width to give 175.
                int a = (int)(gridW + GapX) * 2;
                BlockW = (int)((gridW * InteriorElIdx) + (GapX * InteriorElIdx)) + a;
                BlockH = (int)(gridW + GapX);
                AreaW = (int)BlockW * ColVal;
                AreaH = (int)BlockW * RowVal;
                // 블록 개수
                int count = ((ColVal * RowVal) * 4) + (ColVal * RowVal * InteriorElIdx);
                StrElCount = count.ToString();
            }
            // 소전
            else if (SelectedPatternMenuItem.Id == "P2003")
            {
                // The cell divides by InteriorElIdx + 1 and stays a double with the gap added.
                // BoardW 100, InteriorElIdx 3 and GapX 2 give 25 + 2 = 27, while BoardW 90 gives
                // 22.5, which rounds to even as 22.
                double
                    size = System.Math.Round((double)BoardW / (double)(InteriorElIdx + 1),
                                             MidpointRounding.ToEven) + GapX;
                // The block spans InteriorElIdx + 1 cells, 108 wide in the example, and is one
                // cell, 27, high.
                BlockW = size * (InteriorElIdx + 1);
                BlockH = size;
                // Each area side is one block width plus one cell, 108 + 27 = 135 per column or
                // row; the sum is truncated to int before multiplying.
                AreaW = (int)(BlockW + BlockH) * ColVal;
                AreaH = (int)(BlockW + BlockH) * RowVal;
                // 블록 개수
                int count = ((InteriorElIdx + 4) * ColVal * RowVal);
                StrElCount = count.ToString();
            }

            // 중전
            else if (SelectedPatternMenuItem.Id == "P2004")
            {
                // Same scheme as P2003 but over InteriorElIdx + 2 cells: BoardW 100, InteriorElIdx
                // 3 and GapX 2 give a 22 cell and a 110 block width.
                double
                    size = System.Math.Round((double)BoardW / (double)(InteriorElIdx + 2),
                                             MidpointRounding.ToEven) + GapX;
                BlockW = size * (InteriorElIdx + 2);
                BlockH = size;
                // Each side adds two cells to the block width, 110 + 44 = 154 per column or row,
                // and each block counts InteriorElIdx + 8 pieces.
                AreaW = (int)(BlockW + (BlockH * 2)) * ColVal;
                AreaH = (int)(BlockW + (BlockH * 2)) * RowVal;
                // 블록 개수
                int count = ((InteriorElIdx + 8) * ColVal * RowVal);
                StrElCount = count.ToString();
            }
            // 외전
            else if (SelectedPatternMenuItem.Id == "P2005")
            {
                // The width holds 2 × InteriorElIdx + 1 cells. InteriorElIdx 2 gives 5 cells, and
                // BoardW 100 gives a cell of 20 before the gap.
                int cellCount = (InteriorElIdx * 2) + 1;
                double
                    size = System.Math.Round((double)BoardW / (double)(cellCount));
                // The gap is added to each rounded cell, so GapX 2 gives a 22 cell, a 110 block
                // width and a 22 block height.
                BlockW = (size + GapX) * cellCount;
                BlockH = (size + GapX);
                // Width adds InteriorElIdx cells to the block, 110 + 44 = 154 per column. Height
                // is 2 × InteriorElIdx cells, 22 × 4 = 88 per row. The count is 4 × InteriorElIdx
                // pieces per block, 8 here.
                AreaW = (int)(BlockW + (BlockH * InteriorElIdx)) * ColVal;
                AreaH = (int)BlockH * InteriorElIdx * 2 * RowVal;
                // 블록 개수
                int count = (4 * InteriorElIdx) * ColVal * RowVal;
                StrElCount = count.ToString();
            }

            // 3열 패턴
            // 파드득
            else if (SelectedPatternMenuItem.Id == "P3001")
            {
                // These patterns divide by InteriorElRatio rather than InteriorElIdx, so ratio 4
                // and BoardW 100 give a 25 cell.
                int gridW = (int)System.Math.Round((double)BoardW / (double)InteriorElRatio);
                // The gap is added to each cell before multiplying, so GapX 2 gives (25 + 2) × 4 =
                // 108.
                BlockW = (int)(gridW + GapX) * InteriorElRatio;
                BlockH = (int)(gridW + GapX);
                // Each area side is two block widths, 216 × ColVal by 216 × RowVal in the example,
                // and each block counts 4 × InteriorElRatio pieces.
                AreaW = (int)(BlockW * ColVal) * 2;
                AreaH = (int)(BlockW * RowVal) * 2;
                // 블록 개수
                int count = ColVal * RowVal * InteriorElRatio * 4;
                StrElCount = count.ToString();
            }
            // 반사도
            else if (SelectedPatternMenuItem.Id == "P3002")
            {
                // Only ratios 2 and 3 are handled. Any other InteriorElRatio leaves every output
                // unchanged, and SetFixedValues also sets BoardH for these two only.
                switch (InteriorElRatio)
                {
                    case 2:
                        {
                            // Ratio 2 cuts the board into 3 cells: BoardW 100 gives 33, and GapX 2
                            // gives a 105 block width.
                            int gridW = (int)System.Math.Round((double)BoardW / 3);
                            BlockW = (int)(gridW + GapX) * 3;
                            BlockH = (int)(gridW + GapX);
                            // The area side is four block widths, 420 per column or row in the
                            // example, with 48 pieces per block.
                            AreaW = (int)(BlockW * 4) * ColVal;
                            AreaH = (int)(BlockW * 4) * RowVal;
                            // 블록 개수
                            int count = 48 * ColVal * RowVal;
                            StrElCount = count.ToString();
                        }
                        break;

                    case 3:
                        {
                            // Ratio 3 cuts the board into 4 cells. BoardW 100 and GapX 2 give a
                            // 108 block width and a side of two block widths, 216, with 16 pieces
                            // per block.
                            int gridW = (int)System.Math.Round((double)BoardW / 4);
                            BlockW = (int)(gridW + GapX) * 4;
                            BlockH = (int)(gridW + GapX);
                            AreaW = (int)(BlockW * 2) * ColVal;
                            AreaH = (int)(BlockW * 2) * RowVal;
                            // 블록 개수
                            int count = 16 * ColVal * RowVal;
                            StrElCount = count.ToString();
                        }
                        break;
                }
            }
            // 만화봉
            else if (SelectedPatternMenuItem.Id == "P3003")
            {
                // No gap enters this pattern. Ratio 5 and BoardW 100 give a 20 cell, a 100 block
                // width and a 20 block height.
                int gridW = (int)System.Math.Round((double)BoardW / (double)InteriorElRatio);
                BlockW = gridW * InteriorElRatio;
                BlockH = gridW;
                // edge is the block width less two cells, 100 - 40 = 60, so each area side is
                // BlockW + edge, 160 per column or row.
                double edge = BlockW - (BlockH * 2);
                AreaW = (int)((BlockW + edge) * ColVal);
                AreaH = (int)((BlockW + edge) * RowVal);
                // 블록 개수
                switch (InteriorElRatio)
                {
                    // There is one case per ratio from 4 to 7, and the count per block rises by 4
                    // each step, from 12 to 24. Any other ratio leaves StrElCount unchanged even
                    // though the area has already been set above.
                    case 4: StrElCount = (12 * ColVal * RowVal).ToString(); break;
                    case 5: StrElCount = (16 * ColVal * RowVal).ToString(); break;
                    case 6: StrElCount = (20 * ColVal * RowVal).ToString(); break;
                    case 7: StrElCount = (24 * ColVal * RowVal).ToString(); break;
                }
            }
            // 1열 삼각 패턴
            // 사각 + 마름모
            else if (SelectedPatternMenuItem.Id == "T1001")
            {
                // Most triangle patterns from here take half the board width as the cell, which
                // SetFixedValues also writes to BoardH for them. BoardW 100 gives 50, and BoardW
                // 101 gives 50.5, rounded to even as 50.
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                // The block is two cells plus two gaps wide and one cell plus one gap high, so
                // GapX 2 gives 104 by 52.
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // Width is block width plus height, 156 per column; height is four block heights,
                // 208 per row; six pieces per block.
                AreaW = (int)(BlockW + BlockH) * ColVal;
                AreaH = (int)BlockH * 4 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 6;
                StrElCount = count.ToString();
            }
            // 사각 + 정삼각형
            else if (SelectedPatternMenuItem.Id == "T1002")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // Width doubles the block width, 208 per column, and height adds one block height
                // to the block width, 156 per row.
                AreaW = (int)BlockW * 2 * ColVal;
                AreaH = (int)(BlockW + BlockH) * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 6;
                StrElCount = count.ToString();
            }
            // 2열 삼각 패턴
            // 삼각형 ↑
            else if (SelectedPatternMenuItem.Id == "T2001")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                // Only one gap is added to the doubled cell here, so BoardW 100 and GapX 2 give
                // 102 rather than 104.
                BlockW = gridW * 2 + GapX;
                BlockH = gridW + GapX;
                // Width adds block width and height, 102 + 52 = 154 per column; height is one
                // block width, 102 per row; two pieces per block.
                AreaW = (int)(BlockW + BlockH) * ColVal;
                AreaH = (int)BlockW * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 2;
                StrElCount = count.ToString();
            }
            // 삼각형 ↓
            else if (SelectedPatternMenuItem.Id == "T2002")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // Area width comes from BlockH, two block heights or 104 per column in the
                // example, and height from BlockW, 104 per row; three pieces per block.
                AreaW = (int)BlockH * 2 * ColVal;
                AreaH = (int)BlockW * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 3;
                StrElCount = count.ToString();
            }
            // 삼각형 →
            else if (SelectedPatternMenuItem.Id == "T2003")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // Same size rule as T2002; only the count differs, five pieces per block.
                AreaW = (int)BlockH * 2 * ColVal;
                AreaH = (int)BlockW * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 5;
                StrElCount = count.ToString();
            }
            // 삼각형 ←
            else if (SelectedPatternMenuItem.Id == "T2004")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // Each side is two block widths plus one height, 208 + 52 = 260 in the example,
                // with ten pieces per block.
                AreaW = (int)((BlockW * 2) + BlockH) * ColVal;
                AreaH = (int)((BlockW * 2) + BlockH) * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 10;
                StrElCount = count.ToString();
            }
            // 평행 사변형 ↑
            else if (SelectedPatternMenuItem.Id == "T2005")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // BlockW is set but the area uses only BlockH, eight per side or 416 in the
                // example, with 24 pieces per block.
                AreaW = (int)(BlockH * 8) * ColVal;
                AreaH = (int)(BlockH * 8) * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 24;
                StrElCount = count.ToString();
            }
            // 평향 사변형 ↓
            else if (SelectedPatternMenuItem.Id == "T2006")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // Three block heights wide and two high, 156 by 104 in the example, with four
                // pieces per block.
                AreaW = (int)(BlockH * 3) * ColVal;
                AreaH = (int)(BlockH * 2) * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 4;
                StrElCount = count.ToString();
            }
            // 마름모
            else if (SelectedPatternMenuItem.Id == "T2007")
            {
                // The cell is a third of the board here. BoardW 99 and GapX 3 give 33, a 108 block
                // width and a 72 block height, since the height covers two cells.
                int gridW = (int)System.Math.Round((double)BoardW / 3);
                BlockW = (gridW * 3) + (GapX * 3);
                BlockH = (gridW * 2) + (GapX * 2);
                // Width is two block widths, 216 per column; height adds block width and height,
                // 180 per row.
                AreaW = (int)(BlockW * 2) * ColVal;
                AreaH = (int)(BlockW + BlockH) * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 4;
                StrElCount = count.ToString();
            }
            // 큰 삼각형
            else if (SelectedPatternMenuItem.Id == "T2008")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // Four block heights per side, 208 in the example, with six pieces per block.
                AreaW = (int)(BlockH * 4) * ColVal;
                AreaH = (int)(BlockH * 4) * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 6;
                StrElCount = count.ToString();
            }
            // 정사각(대)
            else if (SelectedPatternMenuItem.Id == "T2009")
            {
                // The cell is a quarter of the board. BoardW 100 and GapX 2 give 25 and a 108 by
                // 54 block; SetFixedValues sets BoardH to two such cells.
                int gridW = (int)System.Math.Round((double)BoardW / 4);
                BlockW = (gridW * 4) + (GapX * 4);
                BlockH = (gridW * 2) + (GapX * 2);
                // The area bypasses BlockW and BlockH and uses six cells plus six gaps per side,
                // 162 in the example, with eight pieces per block.
                AreaW = (int)((gridW * 6) + (GapX * 6)) * ColVal;
                AreaH = (int)((gridW * 6) + (GapX * 6)) * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 8;
                StrElCount = count.ToString();
            }
            // 8각별
            else if (SelectedPatternMenuItem.Id == "T2010")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                // The block is square, two cells plus two gaps on each axis. The area uses three
                // cells plus three gaps per side, 156 with BoardW 100 and GapX 2.
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = (gridW * 2) + (GapX * 2);
                AreaW = (int)(gridW + GapX) * 3 * ColVal;
                AreaH = (int)(gridW + GapX) * 3 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 6;
                StrElCount = count.ToString();
            }
            // 아구미무늬 ↑
            else if (SelectedPatternMenuItem.Id == "T2011")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // For T2011 to T2015 only BlockH sets the area, using a fixed multiple per side of
                // 4, 3, 4, 5 and 5. Each Id has its own count per block: 10, 5, 12, 13 and 15.
                AreaW = (int)BlockH * 4 * ColVal;
                AreaH = (int)BlockH * 4 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 10;
                StrElCount = count.ToString();
            }
            // 아구미무늬 ↓
            else if (SelectedPatternMenuItem.Id == "T2012")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                AreaW = (int)BlockH * 3 * ColVal;
                AreaH = (int)BlockH * 3 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 5;
                StrElCount = count.ToString();
            }
            // 편익 사각뿔1
            else if (SelectedPatternMenuItem.Id == "T2013")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                AreaW = (int)BlockH * 4 * ColVal;
                AreaH = (int)BlockH * 4 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 12;
                StrElCount = count.ToString();
            }
            // 편익 사각뿔2
            else if (SelectedPatternMenuItem.Id == "T2014")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                AreaW = (int)BlockH * 5 * ColVal;
                AreaH = (int)BlockH * 5 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 13;
                StrElCount = count.ToString();
            }
            // 편익 사각뿔3
            else if (SelectedPatternMenuItem.Id == "T2015")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                AreaW = (int)BlockH * 5 * ColVal;
                AreaH = (int)BlockH * 5 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 15;
                StrElCount = count.ToString();
            }
            // 8각별 + 양날개
            else if (SelectedPatternMenuItem.Id == "T2016")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 3);
                // T2016 and T2017 use a third-width cell. BoardW 99 and GapX 3 give a 36 block
                // height, so T2016 spans six per side, 216, with 20 pieces per block.
                BlockW = (gridW * 3) + (GapX * 3);
                BlockH = gridW + GapX;
                AreaW = (int)BlockH * 6 * ColVal;
                AreaH = (int)BlockH * 6 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 20;
                StrElCount = count.ToString();
            }
            // 8각별 + 사각형
            else if (SelectedPatternMenuItem.Id == "T2017")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 3);
                BlockW = (gridW * 3) + (GapX * 3);
                BlockH = gridW + GapX;
                // This area is not square: two block heights wide and four high, 72 by 144 with
                // the example above, with four pieces per block.
                AreaW = (int)BlockH * 2 * ColVal;
                AreaH = (int)BlockH * 4 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 4;
                StrElCount = count.ToString();
            }
            // 삼각형 2방색
            else if (SelectedPatternMenuItem.Id == "T3001")
            {
                // The following branches reuse the same sizing: a half- or third-width cell plus
                // gap gives BlockH. They differ only in how many block heights each side spans and
                // in the fixed count per block; here that is 5 wide, 2 high and 5 pieces.
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                AreaW = (int)BlockH * 5 * ColVal;
                AreaH = (int)BlockH * 2 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 5;
                StrElCount = count.ToString();
            }
            // 8각별 4방색
            else if (SelectedPatternMenuItem.Id == "T3002")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // Six block heights per side and 21 pieces per block.
                AreaW = (int)BlockH * 6 * ColVal;
                AreaH = (int)BlockH * 6 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 21;
                StrElCount = count.ToString();
            }
            // 양세모 4방색
            else if (SelectedPatternMenuItem.Id == "T3003")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // Three block heights per side and 4 pieces per block.
                AreaW = (int)BlockH * 3 * ColVal;
                AreaH = (int)BlockH * 3 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 4;
                StrElCount = count.ToString();
            }
            // 아육각
            else if (SelectedPatternMenuItem.Id == "T3004")
            {
                // Third-width cell: BoardW 99 and GapX 3 give a 36 block height, so each side is
                // 19 × 36 = 684, with 57 pieces per block.
                int gridW = (int)System.Math.Round((double)BoardW / 3);
                BlockW = (gridW * 3) + (GapX * 3);
                BlockH = gridW + GapX;
                AreaW = (int)BlockH * 19 * ColVal;
                AreaH = (int)BlockH * 19 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 57;
                StrElCount = count.ToString();
            }
            // 방꽃 ↑
            else if (SelectedPatternMenuItem.Id == "T3005")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                AreaW = (int)BlockH * 6 * ColVal;
                // This area is taller than wide, 6 block heights across and 15 down. That is 312
                // by 780 with BoardW 100 and GapX 2, with 45 pieces per block.
                AreaH = (int)BlockH * 15 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 45;
                StrElCount = count.ToString();
            }
            // 방꽃 ↓
            else if (SelectedPatternMenuItem.Id == "T3006")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 3);
                // Third-width cell, 6 block heights wide by 4 high, with ten pieces per block;
                // SetFixedValues sets BoardH equal to BoardW for this Id.
                BlockW = (gridW * 3) + (GapX * 3);
                BlockH = gridW + GapX;
                AreaW = (int)BlockH * 6 * ColVal;
                AreaH = (int)BlockH * 4 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 10;
                StrElCount = count.ToString();
            }
            // 반원
            else if (SelectedPatternMenuItem.Id == "T3007")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 3);
                BlockW = (gridW * 3) + (GapX * 3);
                BlockH = gridW + GapX;
                // 29 block heights per side and 174 pieces per block, the largest multiples in
                // this method.
                AreaW = (int)BlockH * 29 * ColVal;
                AreaH = (int)BlockH * 29 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 174;
                StrElCount = count.ToString();
            }
            // 좌우 04
            else if (SelectedPatternMenuItem.Id == "T3008")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // Seven block heights per side and 21 pieces per block.
                AreaW = (int)BlockH * 7 * ColVal;
                AreaH = (int)BlockH * 7 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 21;
                StrElCount = count.ToString();
            }
            // 팔찌연
            else if (SelectedPatternMenuItem.Id == "T3009")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 2);
                BlockW = (gridW * 2) + (GapX * 2);
                BlockH = gridW + GapX;
                // Four block heights per side and 9 pieces per block.
                AreaW = (int)BlockH * 4 * ColVal;
                AreaH = (int)BlockH * 4 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 9;
                StrElCount = count.ToString();
            }
            // X / V img
            else if (SelectedPatternMenuItem.Id == "T3010")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 3);
                BlockW = (gridW * 3) + (GapX * 3);
                BlockH = gridW + GapX;
                // Third-width cell with 14 block heights per side and 42 pieces; the next branch
                // uses the same cell with 5 per side and 9 pieces.
                AreaW = (int)BlockH * 14 * ColVal;
                AreaH = (int)BlockH * 14 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 42;
                StrElCount = count.ToString();
            }
            // X / V isimg
            else if (SelectedPatternMenuItem.Id == "T3011")
            {
                int gridW = (int)System.Math.Round((double)BoardW / 3);
                BlockW = (gridW * 3) + (GapX * 3);
                BlockH = gridW + GapX;
                AreaW = (int)BlockH * 5 * ColVal;
                AreaH = (int)BlockH * 5 * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 9;
                StrElCount = count.ToString();
            }
            // 정육각
            else if (SelectedPatternMenuItem.Id == "N1001")
            {
                // Halving, rounding to even and doubling makes gridW even. BoardW 100 stays 100,
                // BoardW 101 gives 50.5 → 50 → 100, and BoardW 103 gives 51.5 → 52 → 104.
                int gridW = (int)System.Math.Round((double)BoardW / 2) * 2;
                // 삼각형 높이
                int triH = (int)System.Math.Round(System.Math.Sqrt(3) / 2 * gridW);
                // The width uses the raw BoardW, not the even gridW: two boards plus four gaps, so
                // BoardW 101 and GapX 2 give 210.
                BlockW = (BoardW * 2) + (GapX * 4);
                BlockH = triH + GapX;
                AreaW = (int)BlockW * ColVal;
                AreaH = (int)BlockH * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 4;
                StrElCount = count.ToString();
            }
            // 육각별 16도
            else if (SelectedPatternMenuItem.Id == "N1002")
            {
                // An odd gap is raised by one, so GapX 3 is treated as 4 in every size of this
                // branch.
                double gapSize = GapX;
                if (GapX % 2 != 0) gapSize++;

                // l1 is the rounded diagonal of a square with side gapSize: gapSize 4 gives √32 ≈
                // 5.66 → 6, and gapSize 2 gives √8 ≈ 2.83 → 3.
                int l1 = (int)(System.Math.Round(System.Math.Sqrt(System.Math.Pow(gapSize, 2) + System.Math.Pow(gapSize, 2))));
                // gridW is half of l1; decimal Math.Round also rounds half to even, so l1 6 gives
                // 3 and l1 3 gives 1.5 → 2.
                int gridW = (int)System.Math.Round((decimal)l1 / 2);

                // Direction 2 doubles both the block height and the piece count; direction 1 and
                // any other value use the single-height layout. BoardW 100, BoardH 50, gapSize 4
                // and gridW 3 give a block 200 + 8 + 6 = 214 wide and 57 high, or 114 high in
                // direction 2.
                switch (InteriorElDir)
                {
                    case 1:
                        BlockW = (BoardW * 2) + (gapSize * 2) + (gridW * 2);
                        BlockH = BoardH + gapSize + gridW;
                        StrElCount = (ColVal * RowVal * 4).ToString();
                        break;
                    case 2:
                        BlockW = (BoardW * 2) + (gapSize * 2) + (gridW * 2);
                        BlockH = (BoardH + gapSize + gridW) * 2;
                        StrElCount = (ColVal * RowVal * 8).ToString();
                        break;
                    default:
                        BlockW = (BoardW * 2) + (gapSize * 2) + (gridW * 2);
                        BlockH = BoardH + gapSize + gridW;
                        StrElCount = (ColVal * RowVal * 4).ToString();

                        break;
                }
                // The area is set after the switch so it uses whichever block size the direction
                // chose, with each block side truncated before multiplying.
                AreaW = (int)BlockW * ColVal;
                AreaH = (int)BlockH * RowVal;
            }
            // 빗살
            else if (SelectedPatternMenuItem.Id == "N1003")
            {
                // The width here is taken from BoardH, made even by halving, rounding to even and
                // doubling. BoardH 51 gives 25.5 → 26 → 52, and BoardH 53 gives 26.5 → 26 → 52.
                int gridW = (int)System.Math.Round((double)BoardH / 2) * 2;
                // The block height is the value LibGeometry.TriHelper.CalcTriIsoH returns for
                // BoardW and the even gridW, plus one gap. The block width is gridW plus two gaps,
                // and each block counts two pieces.
                int triH = LibGeometry.TriHelper.CalcTriIsoH(BoardW, gridW);
                BlockW = gridW + (GapX * 2);
                BlockH = triH + GapX;
                AreaW = (int)BlockW * ColVal;
                AreaH = (int)BlockH * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 2;
                StrElCount = count.ToString();
            }
            // 육각별 12도
            else if (SelectedPatternMenuItem.Id == "N2001")
            {
                // The same even-gap rule as N1002 applies, so an odd GapX is raised by one.
                double gapSize = GapX;
                if (GapX % 2 != 0) gapSize++;

                // c is the X of the point CornerPoint returns for BoardW and these fixed
                // arguments, rounded; SetFixedValues adds the same rounded X to half of BoardW for
                // the board height.
                int c = (int)System.Math.Round(LibGeometry.MathHelper.CornerPoint(BoardW, 30*11, 0, 0).X);
                // The block is square, four c plus three gaps per side; c 40 and gapSize 4 give
                // 172. Each block counts eight pieces.
                BlockW = c * 4 + (gapSize * 3);
                BlockH = c * 4 + (gapSize * 3);
                AreaW = (int)BlockW * ColVal;
                AreaH = (int)BlockH * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 8;
                StrElCount = count.ToString();
            }
            // 큰마름모
            else if (SelectedPatternMenuItem.Id == "N3001")
            {
                // The even-gap rule applies again, so an odd GapX is raised by one.
                double gapSize = GapX;
                if (GapX % 2 != 0) gapSize++;

                // c is half of BoardW rounded to even, and gridW is four of those, so BoardW 100
                // gives c 50 and gridW 200.
                int c = (int)System.Math.Round((double)BoardW / 2, MidpointRounding.ToEven);
                int gridW = c * 4;
                // The triangle height is √3/2 × 200 = 173.2, rounded to 173; SetFixedValues
                // computes the same value for BoardH.
                int triH = (int)System.Math.Round(System.Math.Sqrt(3) / 2 * gridW, MidpointRounding.ToEven);
                // Six half-widths plus two gaps wide and two triangle heights plus two gaps high,
                // so gapSize 2 gives 304 by 350, with four pieces per block.
                BlockW = (c * 6) + (gapSize * 2);
                BlockH = (triH * 2) + (gapSize * 2);
                AreaW = (int)BlockW * ColVal;
                AreaH = (int)BlockH * RowVal;
                // 블록 개수
                int count = ColVal * RowVal * 4;
                StrElCount = count.ToString();
            }
        }

        /// <summary>
        /// 패턴별 보드 높이 고정값 설정
        /// </summary>
        private void SetFixedValues(string patternTag)
        {
            // Overwrites BoardH from BoardW for the given tag, matched by string as CalcArea
            // matches SelectedPatternMenuItem.Id. A null or empty tag, or a tag with no case, such
            // as P1001 to P1006, N1002 and N1003, leaves BoardH as it is. The P2 and P3 cases read
            // InteriorElIdx or InteriorElRatio, so the height reflects their values at the time of
            // the call.
            if (string.IsNullOrEmpty(patternTag)) return;

            switch (patternTag)
            {
                case "P2001":
                case "P2002":
                    // The same rounded cell as CalcArea's gridW for these tags: BoardW 100 and
                    // InteriorElIdx 3 give 33.
                    BoardH = (int)System.Math.Round((double)BoardW / (double)InteriorElIdx);
                    break;

                case "P2003":
                    // Equals the P2003 cell before its gap is added: BoardW 100 and InteriorElIdx
                    // 3 give 25, and BoardW 90 gives 22.5 → 22.
                    BoardH = (int)System.Math.Round((double)BoardW / (double)(InteriorElIdx + 1), MidpointRounding.ToEven);
                    break;

                case "P2004":
                    // Divides by InteriorElIdx + 2, so BoardW 100 and InteriorElIdx 3 give 20, the
                    // P2004 cell before its gap.
                    BoardH = (int)System.Math.Round((double)BoardW / (double)(InteriorElIdx + 2), MidpointRounding.ToEven);
                    break;

                case "P2005":
                    // Default rounding: BoardW 100 and InteriorElIdx 2 give 100 / 5 = 20.
                    BoardH = (int)System.Math.Round((double)BoardW / (double)(InteriorElIdx * 2 + 1));
                    break;

                case "P3001":
                case "P3003":
                    // Ratio 4 and BoardW 100 give 25; ratio 5 gives 20.
                    BoardH = (int)System.Math.Round((double)BoardW / (double)InteriorElRatio);
                    break;

                case "P3002":
                    // Ratios other than 2 and 3 leave BoardH unchanged, just as CalcArea then
                    // leaves its outputs.
                    switch (InteriorElRatio)
                    {
                        case 2: BoardH = (int)System.Math.Round(BoardW / 3.0); break;
                        case 3: BoardH = (int)System.Math.Round(BoardW / 4.0); break;
                    }
                    break;

                case "T1001":
                case "T1002":
                    // BoardW 100 gives 50, and 101 gives 50.5 → 50 by round-half-to-even.
                    BoardH = (int)System.Math.Round(BoardW / 2.0);
                    break;

                case "T2001":
                case "T2002":
                case "T2003":
                case "T2005":
                case "T2006":
                case "T2008":
                case "T2011":
                case "T2012":
                case "T2013":
                case "T2015":
                    BoardH = (int)System.Math.Round(BoardW / 2.0);
                    break;

                case "T2004":
                case "T2010":
                case "T2014":
                case "T2016":
                    // These tags set BoardH equal to BoardW, with no rounding.
                    BoardH = BoardW;
                    break;

                case "T2007":
                    // Two third-width cells: BoardW 99 gives 66, the gap-free part of CalcArea's
                    // T2007 block height.
                    BoardH = (int)System.Math.Round(BoardW / 3.0) * 2;
                    break;

                case "T2009":
                    // Two quarter-width cells, so BoardW 100 gives 50.
                    BoardH = (int)System.Math.Round(BoardW / 4.0) * 2;
                    break;

                case "T2017":
                    // One third-width cell, so BoardW 99 gives 33.
                    BoardH = (int)System.Math.Round(BoardW / 3.0);
                    break;

                case "T3001":
                case "T3002":
                case "T3003":
                case "T3005":
                case "T3008":
                case "T3009":
                    // The half-width cell these branches divide out in CalcArea, 50 for BoardW
                    // 100.
                    BoardH = (int)System.Math.Round(BoardW / 2.0);
                    break;

                case "T3004":
                case "T3007":
                case "T3011":
                    // One third-width cell, 33 for BoardW 99.
                    BoardH = (int)System.Math.Round(BoardW / 3.0);
                    break;

                case "T3006":
                case "T3010":
                    // These tags take the full width as height.
                    BoardH = BoardW;
                    break;

                case "N1001":
                    // The doubled half-width equals CalcArea's even gridW for N1001, so the height
                    // matches its triangle height: BoardW 100 gives 87.
                    int n1001Grid = (int)System.Math.Round(BoardW / 2.0);
                    int n1001H = (int)System.Math.Round(System.Math.Sqrt(3) / 2 * (n1001Grid * 2));
                    BoardH = n1001H;
                    break;

                case "N2001":
                    // Half the width, rounded to even, plus the rounded X from the same
                    // CornerPoint call that CalcArea uses for N2001.
                    int n2001Grid = (int)System.Math.Round(BoardW / 2.0, MidpointRounding.ToEven);
                    int n2001Tri = (int)System.Math.Round(LibGeometry.MathHelper
                                    .CornerPoint(BoardW, 30 * 11, 0, 0).X);
                    BoardH = n2001Grid + n2001Tri;
                    break;

                case "N3001":
                    // The same four half-widths and triangle height as CalcArea's N3001 branch, so
                    // BoardW 100 gives 200 and then 173.
                    int n3001Grid = (int)System.Math.Round(BoardW / 2.0, MidpointRounding.ToEven) * 4;
                    int n3001H = (int)System.Math.Round(System.Math.Sqrt(3) / 2 * n3001Grid, MidpointRounding.ToEven);
                    BoardH = n3001H;
                    break;
            }
        }
    }
}
