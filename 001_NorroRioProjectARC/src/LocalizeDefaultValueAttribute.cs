/*
 * Stores a resource key as the attribute's base value. Each read of Value returns the string found
 * under that key in the project resources for the current UI culture.
 */
using System.ComponentModel;

namespace NorroRio.ProjectARC
{
	/// <summary>ローカライズ向け DefaultValueAttribute</summary>
	public class LocalizeDefaultValueAttribute : DefaultValueAttribute
	{
		#region Properties

		public override object Value
		{
			get
			{
				return Properties.Resources.ResourceManager.GetString((string)base.Value);
			}
		}

		#endregion

		#region .cctor

		public LocalizeDefaultValueAttribute(string resourceName)
			: base(resourceName)
		{ }

		#endregion
	}
}
