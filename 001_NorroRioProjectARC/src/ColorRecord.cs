/*
 * Holds one color entry: an untyped type key, the color to show and a display name, all set by the
 * constructor and writable afterward.
 */
using System.Drawing;

namespace NorroRio.ProjectARC {
    public class ColorRecord {
        public object ColorType { get; set; }

        public Color ImageColor { get; set; }

        public string Name { get; set; }

        public ColorRecord(object colorType, Color imageColor, string name) {
            ColorType = colorType;
            ImageColor = imageColor;
            Name = name;
        }
    }
}
