/*
 * Fills a caller-supplied observable collection of menu items, chosen by type and group index.
 */
using System.Collections.ObjectModel;

namespace Eltevo.Models.PatternMenu {
  public interface IPatternMenuData {
    void PopulatePatternMenu(ObservableCollection<IPatternMenuItem> items, int idxType, int idxGroup);
  }
}
