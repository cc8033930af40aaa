namespace NorroRio.ProjectARC.Controls.TrendGraph {
    using System.ComponentModel;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// The extenders for the <see cref="BorderStyle"/> type.
    /// </summary>
    public static class BorderStyleExtensions {
        /// <summary>
        /// Gets the <see cref="DashStyle"/> represented border style.
        /// </summary>
        /// <param name="style">The border style to get the DashStyle.</param>
        public static DashStyle GetDashStyle(this BorderStyle style) {
            switch (style) {
                case BorderStyle.None:
                    // None has no dash pattern of its own, so it maps to Custom.
                    return DashStyle.Custom;
                case BorderStyle.Solid:
                    return DashStyle.Solid;
                case BorderStyle.Dash:
                    return DashStyle.Dash;
                case BorderStyle.Dot:
                    return DashStyle.Dot;
                case BorderStyle.DashDot:
                    return DashStyle.DashDot;
                case BorderStyle.DashDotDot:
                    return DashStyle.DashDotDot;
                default:
                    // Values outside the listed members throw instead of falling back to a default
                    // style.
                    throw new InvalidEnumArgumentException("style", (int)style, style.GetType());
            }
        }

    }
}
