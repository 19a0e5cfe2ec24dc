using System;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Summary description for ClientAccessibleAttribute.
	/// </summary>
	[AttributeUsage( AttributeTargets.Property)]
	public sealed class ClientAccessibleAttribute : Attribute
	{
		/// <summary>
		/// Marker with no data; only properties may carry it.
		/// </summary>
		public ClientAccessibleAttribute() : base()
		{}
	}
}
