/*
 * A Canvas whose visual children come from its own Visuals collection of PqVisual objects instead
 * of the panel's Children. AddVisual, RemoveVisual and RemoveAllVisuals keep that collection and
 * the visual and logical trees in step, and the overridden child count and lookup read straight
 * from the collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Eltevo.Models.Visuals;

public class VisualsCanvas : Canvas
{
    public VisualsCanvas()
    {
        // Each canvas gets its own collection; without this, every instance would share the single
        // collection created as the metadata default.
        SetValue(VisualCollectionKey, new ObservableCollection<PqVisual>());
    }

    public static readonly DependencyProperty VisualCollectionKey =
        DependencyProperty.Register("Visuals", typeof(ObservableCollection<PqVisual>), typeof(VisualsCanvas), new FrameworkPropertyMetadata(new ObservableCollection<PqVisual>()));

    public ObservableCollection<PqVisual> Visuals {
        private get => (ObservableCollection<PqVisual>)GetValue(VisualCollectionKey);
        set => SetValue(VisualCollectionKey, value);
    }

    protected override int VisualChildrenCount => Visuals.Count;

    protected override Visual GetVisualChild(int index)
    {
        if (index < 0 || index >= Visuals.Count) {
            throw new ArgumentOutOfRangeException();
        }
        return Visuals[index];
    }

    public void AddVisual(PqVisual visual)
    {
        Visuals.Add(visual);
        AddVisualChild(visual);
        AddLogicalChild(visual);
    }

    public void RemoveVisual(PqVisual visual)
    {
        Visuals.Remove(visual);
        RemoveVisualChild(visual);
        RemoveLogicalChild(visual);
    }

    public void RemoveAllVisuals()
    {
        foreach (var visual in Visuals) {
            RemoveVisualChild(visual);
            RemoveLogicalChild(visual);
        }
        Visuals.Clear();
    }

    public int VisualCount()
    {
        return Visuals.Count;
    }

    public Visual VisualChild(int index)
    {
        return GetVisualChild(index);
    }

    public bool ContainVisuals()
    {
        return Visuals.Count > 0;
    }
}
