/*
 * Lazily walks a WPF visual tree depth first and yields each descendant of type T, parent before
 * its own children.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Eltevo.Utilities {
    public static class UtilsCollections {
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject {
            if(depObj != null) {
                for(int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++) {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if(child is T t) {
                        yield return t;
                    }

                    // Recurses into every child, matching or not, so matches nested under other
                    // element types are still found; a null root yields nothing.
                    foreach(T childOfChild in FindVisualChildren<T>(child)) {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
