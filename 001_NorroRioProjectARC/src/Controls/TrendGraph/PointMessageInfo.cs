/*
 * Trend-graph message placed at an integer scale point. Changing Point raises PointChanged and
 * then the base property-change notice. CreateClone copies the base properties and Point into a
 * new instance through ApplyProperty, and SetLocation keeps Point in step with the base Location.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
    /// <summary>
    /// ポイント指定の文字列情報を表します。
    /// </summary>
    public class PointMessageInfo : MessageInfo
    {
        #region Field
        /// <summary>
        /// Shared by the field initializer and the DefaultValue attribute, so the designer treats a
        /// Point of 0 as the default.
        /// </summary>
        private const int DefaultPoint = 0;

        private int _point = DefaultPoint;
        #endregion

        #region Property
        /// <summary>
        /// メッセージの種類を取得します。
        /// </summary>
        public override MessageType Type
        {
            get
            {
                return MessageType.Point;
            }
        }

        /// <summary>
        /// スケール値を取得または設定します。
        /// </summary>
        [DefaultValue(DefaultPoint)]
        public int Point
        {
            get
            {
                return _point;
            }
            set
            {
                // Assigning the current value raises nothing.
                if (_point != value)
                {
                    _point = value;

                    OnPointChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// <see cref="Point"/> が変更された時に呼び出されるイベントを表します。
        /// </summary>
        public event EventHandler PointChanged;

        /// <summary>
        /// <see cref="Point"/> が変更された時に実行されます。
        /// </summary>
        /// <param name="e">イベント データを格納している EventArgs</param>
        protected virtual void OnPointChanged(EventArgs e)
        {
            EventHandler handler = PointChanged;

            if (handler != null)
            {
                handler(this, e);
            }

            // Runs after the PointChanged handlers, so the generic change notice follows the
            // specific one.
            OnPropertyChanged(new PropertyChangedEventArgs(false));
        }
        #endregion

        /// <summary>
        /// <see cref="PointMessageInfo"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public PointMessageInfo() : base() { }

        /// <summary>
        /// 複製を生成します。
        /// </summary>
        /// <returns>複製</returns>
        public override MessageInfo CreateClone()
        {
            PointMessageInfo newRow = new PointMessageInfo();
            // The copy is made through the setter, so the clone raises PointChanged once if the
            // source Point is not 0.
            ApplyProperty(newRow);

            return newRow;
        }

        protected override void ApplyProperty(MessageInfo messageInfo)
        {
            base.ApplyProperty(messageInfo);

            // A target that is not a PointMessageInfo receives only the base properties.
            PointMessageInfo message = messageInfo as PointMessageInfo;

            if (message != null)
            {
                message.Point = Point;
            }
        }

        /// <summary>
        /// 縦座標のスケール位置を取得します。
        /// </summary>
        /// <returns>スケール位置</returns>
        protected override float GetPointOfScale()
        {
            // The stored Point goes through OrientationPainter for drawing, and SetLocation stores
            // its inverse.
            return OrientationPainter.GetAbsoluteScalePoint(Point);
        }

        /// <summary>
        /// <see cref="MessageInfo.Location"/> を設定します。
        /// </summary>
        /// <param name="location">縦座標</param>
        public override void SetLocation(Point location)
        {
            base.SetLocation(location);

            // The base location is stored first. The screen location is then turned into a graph
            // scale point and then into the painter's relative point, and the setter raises
            // PointChanged only if the result differs.
            Point = OrientationPainter.GetRelativeScalePoint(Parent.GetScalePoint(location));
        }
    }
}
