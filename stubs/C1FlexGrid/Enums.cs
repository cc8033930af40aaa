// Stand-in for the ComponentOne C1FlexGrid grid control, which is not to be had:
// the enumerations its callers name.
using System;

namespace C1.Win.C1FlexGrid
{
    // The stand-in resizes nothing; the setting is kept for the designer code.
    public enum AllowResizingEnum
    {
        None,
        Columns,
    }

    // Row: the whole current row is drawn with Styles.Highlight; otherwise the current cell with Styles.Focus.
    public enum SelectionModeEnum
    {
        Default,
        Row,
    }

    // The stand-in sorts nothing; the setting is kept for the designer code.
    public enum ShowSortPositionEnum
    {
        None,
    }

    // The stand-in always scrolls at once; the setting is kept for the designer code.
    [Flags]
    public enum ScrollFlags
    {
        None = 0,
        DelayedScroll = 1,
    }

    [Flags]
    public enum ClearFlags
    {
        Content = 1,
        Style = 2,
        UserData = 4,
        All = Content | Style | UserData,
    }

    public enum HitTestTypeEnum
    {
        None,
        Cell,
        ColumnHeader,
        RowHeader,
    }

    // Which of a cell's text and image are drawn.
    public enum DisplayEnum
    {
        Both,
        TextOnly,
        ImageOnly,
    }

    // LeftCenter: natural size at the left, text after it; CenterCenter: natural size in the middle;
    // Scale: fitted to the cell keeping its proportions.
    public enum ImageAlignEnum
    {
        LeftCenter,
        CenterCenter,
        Scale,
    }
}
