using System;
using System.ComponentModel;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using NorriTro.WebControls;
using Xunit;

namespace WebControls.Tests
{
	public class DesignTimeTests
	{
		// The designer's context: its Container holds the page's controls.
		private class Context : ITypeDescriptorContext
		{
			public IContainer Container { get; } = new Container();
			public object Instance => null;
			public PropertyDescriptor PropertyDescriptor => null;
			public bool OnComponentChanging() => true;
			public void OnComponentChanged() { }
			public object GetService(Type serviceType) => null;
		}

		// Creates one of the assembly's internal designer classes.
		private static object New(string name, params object[] args)
		{
			return Activator.CreateInstance(typeof(BasicDatePicker).Assembly.GetType("NorriTro.WebControls." + name, true), args);
		}

		private static void Set(object actionList, params object[] values)
		{
			for (int i = 0; i < values.Length; i += 2)
				actionList.GetType().GetProperty((string)values[i]).SetValue(actionList, values[i + 1]);
		}

		[Fact]
		public void ActionLists_SetPickerProperties()
		{
			BasicDatePicker date = new BasicDatePicker();
			BDPLite lite = new BDPLite();
			TimePicker time = new TimePicker();

			Set(New("BasicDatePickerActionList", date), "ID", "Date", "DateFormat", "yyyy-MM-dd", "ReadOnly", true, "AutoPostBack", true, "DisplayType", DatePickerDisplayType.Label);
			Set(New("BDPLiteActionList", lite), "ID", "Lite", "DateFormat", "D");
			Set(New("TimePickerActionList", time), "ID", "Time", "TimeFormat", "HH:mm", "DisplayType", TimePickerDisplayType.MultipleTextBox);

			Assert.Equal(new object[] { "Date", "yyyy-MM-dd", true, true, DatePickerDisplayType.Label }, new object[] { date.ID, date.DateFormat, date.ReadOnly, date.AutoPostBack, date.DisplayType });
			Assert.Equal(new object[] { "Lite", "D" }, new object[] { lite.ID, lite.DateFormat });
			Assert.Equal(new object[] { "Time", "HH:mm", TimePickerDisplayType.MultipleTextBox }, new object[] { time.ID, time.TimeFormat, time.DisplayType });
		}

		[Fact]
		public void Converters_ListPickerIdsOfTheContainer()
		{
			Context context = new Context();
			foreach (Control control in new Control[] { new BasicDatePicker { ID = "b" }, new BDPLite { ID = "a" }, new TimePicker { ID = "t" }, new SpecialDates { ID = "s" }, new TextBox { ID = "x" } })
				context.Container.Add(control);
			Func<string, object[]> values = name => ((TypeConverter)New(name)).GetStandardValues(context).Cast<object>().ToArray();

			Assert.Equal(new object[] { "a", "b" }, values("BasicDatePickerConverter"));
			Assert.Equal(new object[] { "s" }, values("SpecialDatesConverter"));
			Assert.Equal(new object[] { "t" }, values("TimePickerConverter"));
			Assert.Equal(new object[] { "t" }, values("BasicTimePickerConverter"));
		}
	}
}
