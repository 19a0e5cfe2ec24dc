using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Converts a DateTime property set in page markup (such as Date="2025-07-04") into code. The page compiler asks
	/// the property's converter for an InstanceDescriptor, which Mono's DateTimeConverter does not give.
	/// </summary>
	internal class DateTimeInstanceConverter : DateTimeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor) && value is DateTime)
			{
				return new InstanceDescriptor(typeof(DateTime).GetConstructor(new Type[] { typeof(long) }),
					new object[] { ((DateTime)value).Ticks });
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
