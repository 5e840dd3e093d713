/*
 * Holds an index and a display name for one list entry. Each setter returns early on an equal
 * value and otherwise stores it and calls NotifyPropertyChanged, so listeners hear only about real
 * changes.
 */
using Eltevo.Base;
using System.ComponentModel;
using System.Linq.Expressions;


namespace Eltevo.Models
{
    public class ComboItemModel : BaseViewModel, IComboItem, INotifyPropertyChanged
    {
        private int _Idx;
        private string _Name;
        /// <summary>
        /// Private and empty, so outside code must supply both values through the two-argument
        /// constructor.
        /// </summary>
        private ComboItemModel()
        {
        }
        public ComboItemModel(int idx, string name) : this()
        {
            _Idx = idx;
            _Name = name;
        }

        public int Idx
        {
            get => _Idx;
            set
            {
                if (_Idx == value) return;
                _Idx = value;
                NotifyPropertyChanged(() => Idx);
            }
        }

        public string Name
        {
            get => _Name;
            set
            {
                if (_Name == value) return;
                _Name = value;
                NotifyPropertyChanged(() => Name);
            }
        }
    }
}
