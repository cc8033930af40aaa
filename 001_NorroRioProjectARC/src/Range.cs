/*
 * Describes the measurable range of a setting: lower and upper limits, decimal digit settings,
 * unit and input kind. Every constructor ends in the six-argument one, which adds 273 to both
 * limits when the unit is K_Unit. IsScale then tests values against the stored limits.
 */
using NorroRio.Extensions;

namespace NorroRio.ProjectARC
{
	/// <summary>録測範囲情報</summary>
	public class Range
	{
        /// <summary>録測可能下限値</summary>
		public decimal LimitMin
        {
            get;
            set;
        }

        /// <summary>録測可能上限値</summary>
		public decimal LimitMax
        {
            get;
            set;
        }

        /// <summary>小数点桁数</summary>
		public short DecimalPlaces
        {
            get;
            set;
        }

        /// <summary>最大小数点桁数(EXchange用)</summary>
		public short MaxPos
        {
            get;
            set;
        }

		/// <summary>最小小数桁数(EXchange用)</summary>
		public short MinPos
        {
            get;
            set;
        }

		/// <summary>表示、スケール値ケタ数を示す単位</summary>
		public Unit Unit
        {
            get;
            set;
        }

        /// <summary>使用時用の入力の種類</summary>
        public RangeInputKind InputKind
        {
            get;
            set;
        }

		#region .cctor
		/// <summary>範囲情報</summary>
		/// <param name="limitMin">録測可能下限値</param>
		/// <param name="limitMax">録測可能上限値</param>
		/// <param name="decimalPlaces">小数点ケタ数</param>
		public Range(short limitMin, short limitMax, short decimalPlaces)
			: this(limitMin, limitMax, decimalPlaces, Unit.C_Unit)
		{ }

		/// <summary>範囲情報</summary>
		/// <param name="limitMin">録測可能下限値</param>
		/// <param name="limitMax">録測可能上限値</param>
		/// <param name="decimalPlaces">小数点ケタ数</param>
		/// <param name="unit">表示、スケール値ケタ数を示す単位</param>
		public Range(decimal limitMin, decimal limitMax, short decimalPlaces, Unit unit)
			: this(limitMin, limitMax, (short)0, (short)4, unit)
		{
			// Only this path and the short-limit constructor set DecimalPlaces. They also get
			// MinPos 0, MaxPos 4 and InputKind None. The constructors with MinPos and MaxPos leave
			// DecimalPlaces at 0.
			this.DecimalPlaces = decimalPlaces;
		}

		/// <summary>範囲情報</summary>
		/// <param name="limitMin">録測可能下限値</param>
		/// <param name="limitMax">録測可能上限値</param>
		/// <param name="decMinPos">最小小数桁数(EXchange用)</param>
		/// <param name="decMaxPos">最大小数桁数(EXchange用)</param>
		/// <param name="unit">表示、スケール値ケタ数を示す単位</param>
		public Range(decimal limitMin, decimal limitMax, short decMinPos, short decMaxPos, Unit unit)
			: this(limitMin, limitMax, decMinPos, decMaxPos, unit, RangeInputKind.None)
		{
		}

        /// <summary>範囲情報</summary>
        /// <param name="limitMin">録測可能下限値</param>
        /// <param name="limitMax">録測可能上限値</param>
        /// <param name="decMinPos">最小小数桁数(EXchange用)</param>
        /// <param name="decMaxPos">最大小数桁数(EXchange用)</param>
        /// <param name="unit">表示、スケール値ケタ数を示す単位</param>
        public Range(decimal limitMin, decimal limitMax, short decMinPos, short decMaxPos, Unit unit, RangeInputKind inputKind)
		{
			// With K_Unit, limits of -200 and 500 are stored as 73 and 773; with other units, the
			// limits are stored as given.
			var minTemp = limitMin;
			var maxTemp = limitMax;

            if (unit == Unit.K_Unit)
            {
                minTemp = minTemp + 273;
                maxTemp = maxTemp + 273;
            }

			this.Unit = unit;
			this.LimitMin = minTemp;
			this.LimitMax = maxTemp;
			// The parameters arrive as min then max, but they are assigned max first; the order
			// has no effect.
			this.MaxPos = decMaxPos;
			this.MinPos = decMinPos;
            this.InputKind = inputKind;
		}
		#endregion

        /// <summary>
        /// Passes the value to IsRanged with the stored limits. For a K_Unit range those limits are
        /// already shifted by 273, so the value must be on the same scale.
        /// </summary>
        public bool IsScale(decimal value)
        {
            return value.IsRanged(this.LimitMin, this.LimitMax);
        }
	}
}
