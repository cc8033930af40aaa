/*
 * Draws an image scaled to fit inside a rectangle without distortion, centred along the axis that
 * has room to spare.
 */
using System;
using System.Drawing;

namespace NorroRio.Extensions
{
    /// <summary>
    /// 描画の拡張メソッド
    /// </summary>
    public static class GraphicsExtensions
    {
        /// <summary>
        /// 縦横比を保ったまま、範囲の中央に収まるように画像を描画する。
        /// </summary>
        public static void DrawImageKeepAspectRatio(this Graphics g, Image image, Rectangle bounds)
        {
            // The smaller ratio makes the image fit in both directions; e.g. a 200x100 image in a
            // 100x100 box gives scale 0.5 and is drawn 100x50 at offset (0, 25).
            var scale = Math.Min((float)bounds.Width / image.Width, (float)bounds.Height / image.Height);
            var width = image.Width * scale;
            var height = image.Height * scale;
            g.DrawImage(image, bounds.X + (bounds.Width - width) / 2, bounds.Y + (bounds.Height - height) / 2, width, height);
        }
    }
}
