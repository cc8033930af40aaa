/*
 * Maps each of the two AxisDirection values to its localized display name from the resources. Any
 * other value, such as an undefined integer cast to the enum, throws InvalidEnumArgumentException.
 */
using System.ComponentModel;

namespace NorroRio.ProjectARC.Controls.TrendGraph
{
	public static class AxisDirectionExtensions
	{
		public static string GetDisplayName(this AxisDirection direction)
		{
			switch (direction)
			{
				case AxisDirection.BottomOrRight:
					return Properties.Resources.TrendGraph_AxisDirection_BottomOrRight_DisplayName;
				case AxisDirection.TopOrLeft:
					return Properties.Resources.TrendGraph_AxisDirection_TopOrLeft_DisplayName;
				default:
					throw new InvalidEnumArgumentException("direction", (int)direction, direction.GetType());
			}
		}
	}
}
