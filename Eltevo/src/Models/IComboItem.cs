namespace Eltevo.Models
{
    /// <summary>
    /// An index and its label, as shown in a combo box; Idx is the value the code works from.
    /// </summary>
    public interface IComboItem
    {
        int Idx { get; set; }
        string Name { get; set; }
    }
}
