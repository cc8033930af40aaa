/*
 * Carries one flag with a property-change notification: whether the change affects layout.
 */
using System;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    public class PropertyChangedEventArgs : EventArgs
    {
        public bool IsLayoutProp { get; private set; }

        public PropertyChangedEventArgs(bool affectsLayout)
        {
            IsLayoutProp = affectsLayout;
        }
    }
}
