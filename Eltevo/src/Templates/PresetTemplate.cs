/*
 * Holds the settings of one preset as change-notifying properties, grouped into pattern indices,
 * element layout, chaos offsets, four RandId values and post hue, saturation and luminance.
 * Nothing here reads or validates the values. Each int and string setter returns early on an equal
 * value and otherwise stores the value and calls NotifyPropertyChanged. Fields start at the
 * initializers written beside them or at their type defaults, so a new instance already holds 2
 * columns, 2 rows and 200 by 100 elements.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;


namespace Eltevo.Templates
{
    public class PresetTemplate : Base.BaseViewModel, IPresetTemplate, INotifyPropertyChanged
    {
        //----------------------------------------------------------------

        //RenderControl
        private int _PatternTypeIdx;
        /// <summary>
        /// These start at 0, and _PatternTg at null, since nothing here assigns them.
        /// </summary>
        private int _PatternGroupIdx;
        private int _PatternSelectedIdx;
        private string _PatternTg;
        
        //---

        public int PatternTypeIdx
        {
            get => _PatternTypeIdx;
            set
            {
                // An equal value returns before notifying, so writing back the current index
                // raises no PropertyChanged.
                if (_PatternTypeIdx == value) return;
                _PatternTypeIdx = value;
                NotifyPropertyChanged(() => PatternTypeIdx);
            }
        }

        public int PatternGroupIdx
        {
            get => _PatternGroupIdx;
            set
            {
                if (_PatternGroupIdx == value) return;
                _PatternGroupIdx = value;
                NotifyPropertyChanged(() => PatternGroupIdx);
            }
        }

        public int PatternSelectedIdx
        {
            get => _PatternSelectedIdx;
            set
            {
                if (_PatternSelectedIdx == value) return;
                _PatternSelectedIdx = value;
                NotifyPropertyChanged(() => PatternSelectedIdx);
            }
        }

        public string PatternTg
        {
            get => _PatternTg;
            set
            {
                // String == compares contents, so assigning an equal string from another instance,
                // or null over null, raises nothing.
                if (_PatternTg == value) return;
                _PatternTg = value;
                NotifyPropertyChanged(() => PatternTg);
            }
        }

        //----------------------------------------------------------------

        //Element

        private int _ColumnsNumber = 2;
        /// <summary>
        /// Layout defaults are 2 columns and 2 rows, gaps of 2 on both axes, and 200 by 100
        /// elements; the row shifts and the three interior fields start at 0.
        /// </summary>
        private int _RowsNumber    = 2; 

        private double _GapXvalue = 2;
        private double _GapYvalue = 2;

        private int _ElementW = 200; 
        private int _ElementH = 100;
     
        private double _RowShift1Value;
        private double _RowShift2Value;

        private int _InteriorEl;
        private int _ElRatio;

        private int _InteriorDirection;


        public int ColumnsNumber
        {
            get => _ColumnsNumber;
            set
            {
                // No range check: 0, negative or very large counts are stored and announced as
                // given, and the same holds for the other int setters here.
                if (_ColumnsNumber == value) return;
                _ColumnsNumber = value;
                NotifyPropertyChanged(() => ColumnsNumber);
            }
        }

        public int RowsNumber
        {
            get => _RowsNumber;
            set
            {
                if (_RowsNumber == value) return;
                _RowsNumber = value;
                NotifyPropertyChanged(() => RowsNumber);
            }
        }

        public double GapXvalue
        {
            get => _GapXvalue;
            set
            {
                if (Math.Abs(_GapXvalue - value) < 0) return;
                _GapXvalue = value;
                NotifyPropertyChanged(() => GapXvalue);
            }
        }

        public double GapYvalue
        {
            get => _GapYvalue;
            set
            {
                if (Math.Abs(_GapYvalue - value) < 0) return;

                _GapYvalue = value;
                NotifyPropertyChanged(() => GapYvalue);
            }
        }

        public int ElementW
        {
            get => _ElementW;
            set
            {
                if (_ElementW == value) return;
                _ElementW = value;
                NotifyPropertyChanged(() => ElementW);
            }
        }

        public int ElementH
        {
            get => _ElementH;
            set
            {
                if (_ElementH == value) return;
                _ElementH = value;
                NotifyPropertyChanged(() => ElementH);
            }
        }

        public double RowShift1Value
        {
            get => _RowShift1Value;
            set
            {
                if (Math.Abs(_RowShift1Value - value) < 0) return;

                _RowShift1Value = value;
                NotifyPropertyChanged(() => RowShift1Value);
            }
        }

        public double RowShift2Value
        {
            get => _RowShift2Value;
            set
            {
                if (Math.Abs(_RowShift2Value - value) < 0) return;

                _RowShift2Value = value;
                NotifyPropertyChanged(() => RowShift2Value);
            }
        }

        public int InteriorEl
        {
            get => _InteriorEl;
            set
            {
                if (_InteriorEl == value) return;
                _InteriorEl = value;
                NotifyPropertyChanged(() => InteriorEl);
            }
        }

        public int ElRatio
        {
            get => _ElRatio;
            set
            {
                if (_ElRatio == value) return;
                _ElRatio = value;
                NotifyPropertyChanged(() => ElRatio);
            }
        }

        public int InteriorDirection
        {
            get => _InteriorDirection;
            set
            {
                if (_InteriorDirection == value) return;
                _InteriorDirection = value;
                NotifyPropertyChanged(() => InteriorDirection);
            }
        }

        //----------------------------------------------------------------

        //Chaos

        private int _ChaosOffsetXvalue;
        private int _ChaosOffsetYvalue;

        /// <summary>
        /// All four RandId fields start at the same value, 123456, so a new preset holds identical
        /// values in each until one is changed.
        /// </summary>
        private int _ChaosRandId = 123456;

        public int ChaosOffsetXvalue
        {
            get => _ChaosOffsetXvalue;
            set
            {
                // The offsets start at 0 and accept any int, negative included.
                if (_ChaosOffsetXvalue == value) return;
                _ChaosOffsetXvalue = value;
                NotifyPropertyChanged(() => ChaosOffsetXvalue);
            }
        }

        public int ChaosOffsetYvalue
        {
            get => _ChaosOffsetYvalue;
            set
            {
                if (_ChaosOffsetYvalue == value) return;
                _ChaosOffsetYvalue = value;
                NotifyPropertyChanged(() => ChaosOffsetYvalue);
            }
        }


        public int ChaosRandId
        {
            get => _ChaosRandId;
            set
            {
                // Each RandId is stored and announced on its own, so changing ChaosRandId leaves
                // the element, transform and post-effect ones and their listeners untouched.
                if (_ChaosRandId == value) return;
                _ChaosRandId = value;
                NotifyPropertyChanged(() => ChaosRandId);
            }
        }

        //----------------------------------------------------------------

        //Element (NoiseImg).

        private int _ElementRandId = 123456;

        public int ElementRandId
        {
            get => _ElementRandId;
            set
            {
                if (_ElementRandId == value) return;
                _ElementRandId = value;
                NotifyPropertyChanged(() => ElementRandId);
            }
        }

        //----------------------------------------------------------------

        //Rnd Transform

        private int _TransformRandId = 123456;

        public int TransformRandId
        {
            get => _TransformRandId;
            set
            {
                if (_TransformRandId == value) return;
                _TransformRandId = value;
                NotifyPropertyChanged(() => TransformRandId);
            }
        }


        //----------------------------------------------------------------

        //Post PostFX

        private int _PostFxRandId = 123456;

        /// <summary>
        /// Post hue, saturation and luminance start at 0.0.
        /// </summary>
        private double _PostHue;
        private double _PostSat;
        private double _PostLum;

        //----------------------------------

        public int PostFxRandId
        {
            get => _PostFxRandId;
            set
            {
                // PostFxRandId is notified separately from PostHue, PostSat and PostLum, so
                // listeners of those three are not triggered by a change here.
                if (_PostFxRandId == value) return;
                _PostFxRandId = value;
                NotifyPropertyChanged(() => PostFxRandId);
            }
        }

        public double PostHue
        {
            get => _PostHue;
            set
            {
                if (Math.Abs(_PostHue - value) < 0) return;

                _PostHue = value;
                NotifyPropertyChanged(() => PostHue);
            }
        }

        public double PostSat
        {
            get => _PostSat;
            set
            {
                if (Math.Abs(_PostSat - value) < 0) return;

                _PostSat = value;
                NotifyPropertyChanged(() => PostSat);
            }
        }

        public double PostLum
        {
            get => _PostLum;
            set
            {
                if (Math.Abs(_PostLum - value) < 0) return;

                // The value is stored before notifying, so a handler that reads PostLum during the
                // notification sees the new value; every setter in this class keeps that order.
                _PostLum = value;
                NotifyPropertyChanged(() => PostLum);
            }
        }
    }
}
