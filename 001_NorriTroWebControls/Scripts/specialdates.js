// Client side of the SpecialDates control: its dates and the look-up of a day among them (needs elroria.js).

// A special date: {cssClass, style, date, text, value, selectable, onclick (a function name, may be empty)}.
Elroria.SpecialDate = function (o)
{
	Elroria.copy(this, o);
};

// The SpecialDate objects of a SpecialDates control.
Elroria.SpecialDates = function (dates)
{
	this.dates = dates;
};

// The special date on the day of date, or null.
Elroria.SpecialDates.prototype.getSpecialDate = function (date)
{
	for (var i = 0; i < this.dates.length; i++)
	{
		if (this.dates[i].date.toDateString() == date.toDateString())
		{
			return this.dates[i];
		}
	}
	return null;
};
