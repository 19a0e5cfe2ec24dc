using System;
using System.Linq;
using NorriTro.WebControls;
using Xunit;

namespace WebControls.Tests
{
	public class SpecialDatesTests
	{
		// Gives the script that the SpecialDates control writes to the page.
		private class Probe : SpecialDates
		{
			public string Script => ClientInitializationScript;
		}

		// A collection holding the dates declared in markup, tracking changes as it does after Init.
		private static SpecialDateCollection Declared()
		{
			SpecialDateCollection dates = new SpecialDateCollection();
			dates.Add(new DateTime(2025, 12, 25));
			dates.Add(new DateTime(2025, 1, 1));
			dates.TrackViewState();
			return dates;
		}

		// The dates of the declared collection after a postback of the collection's saved state.
		private static DateTime[] AfterPostBack(SpecialDateCollection dates)
		{
			SpecialDateCollection loaded = Declared();
			loaded.LoadViewState(dates.SaveViewState());
			SpecialDate[] array = new SpecialDate[loaded.Count];
			loaded.CopyTo(array, 0);
			return array.Select(d => d.Date).ToArray();
		}

		[Fact]
		public void Script_HoldsTextValueAndFunctionAsStrings()
		{
			Probe probe = new Probe { ID = "Holidays" };
			probe.Dates.Add(new SpecialDate(new DateTime(2025, 7, 4), "The \"Fourth\"\nof July", true, null) { Value = @"us\july", ClientSpecialDateClickFunction = "say(\"hi\")" });

			Assert.Contains("text:\"The \\\"Fourth\\\"\\nof July\", value:\"us\\\\july\"", probe.Script);
			Assert.Contains("onclick:\"say(\\\"hi\\\")\"", probe.Script);
		}

		[Fact]
		public void State_KeepsRemovedAndInsertedDates()
		{
			SpecialDateCollection removed = Declared();
			removed.Remove(removed[0]);
			Assert.Equal(new[] { new DateTime(2025, 1, 1) }, AfterPostBack(removed));

			SpecialDateCollection inserted = Declared();
			inserted.Insert(0, new SpecialDate(new DateTime(2025, 7, 4)));
			Assert.Equal(new[] { new DateTime(2025, 7, 4), new DateTime(2025, 12, 25), new DateTime(2025, 1, 1) }, AfterPostBack(inserted));
		}
	}
}
