// Client side of the NorriTro.WebControls pickers: the Elroria namespace, the culture object, Elroria.DatePicker and Elroria.TimePicker.
var Elroria = {};

// Copies the members of o onto target.
Elroria.copy = function (target, o)
{
	for (var k in o)
	{
		target[k] = o[k];
	}
};

// Splits a .NET custom date/time pattern into field tokens (runs of d, M, y, h, H, m, s, t) and literals.
Elroria.tokens = function (format)
{
	return format.match(/d+|M+|y+|h+|H+|m+|s+|t+|'[^']*'|"[^"]*"|\\[\s\S]|[\s\S]/g) || [];
};

// The text a literal token stands for.
Elroria.literal = function (t)
{
	var c = t.charAt(0);
	return c == "'" || c == "\"" ? t.slice(1, -1) : c == "\\" ? t.charAt(1) : t;
};

// Escapes text for a regular expression.
Elroria.escape = function (s)
{
	return s.replace(/[.*+?^${}()|[\]\\\/-]/g, "\\$&");
};

// Pads a number with zeros to len digits.
Elroria.pad = function (n, len)
{
	var s = String(n);
	while (s.length < len)
	{
		s = "0" + s;
	}
	return s;
};

// Culture names: monthNames, abbreviatedMonthNames, dayNames, abbreviatedDayNames (Sunday first), firstDayOfWeek, amDesignator, pmDesignator;
// numericDateFormat: the pattern of a date typed as numbers in the culture's order, read when the text does not match dateFormat.
Elroria.Culture = function (o)
{
	Elroria.copy(this, o);
};

// The names a token reads or writes (ddd, dddd, MMM, MMMM, t, tt), or null for a numeric token.
Elroria.Culture.prototype.names = function (t)
{
	var c = t.charAt(0), n = t.length;
	if (c == "t")
	{
		return n == 1 ? [this.amDesignator.charAt(0), this.pmDesignator.charAt(0)] : [this.amDesignator, this.pmDesignator];
	}
	if (n < 3)
	{
		return null;
	}
	return c == "d" ? (n == 3 ? this.abbreviatedDayNames : this.dayNames) : c == "M" ? (n == 3 ? this.abbreviatedMonthNames : this.monthNames) : null;
};

// Writes a date by a .NET custom date pattern.
Elroria.Culture.prototype.format = function (date, format)
{
	var toks = Elroria.tokens(format), s = "";
	for (var i = 0; i < toks.length; i++)
	{
		var t = toks[i], c = t.charAt(0), names = this.names(t);
		if (c == "d")
		{
			s += names ? names[date.getDay()] : Elroria.pad(date.getDate(), t.length);
		}
		else if (c == "M")
		{
			s += names ? names[date.getMonth()] : Elroria.pad(date.getMonth() + 1, t.length);
		}
		else if (c == "y")
		{
			s += Elroria.pad(t.length < 3 ? date.getFullYear() % 100 : date.getFullYear(), t.length);
		}
		else
		{
			s += Elroria.literal(t);
		}
	}
	return s;
};

// Reads text by a .NET custom pattern; returns its fields {y, M (1 to 12), d, h, H, m, s, t (0 AM, 1 PM)} or null when the text does not match.
Elroria.Culture.prototype.parse = function (text, format)
{
	var toks = Elroria.tokens(format), re = "", fields = [], v = {};
	for (var i = 0; i < toks.length; i++)
	{
		var t = toks[i], names = this.names(t);
		if (names)
		{
			var alt = [];
			for (var j = 0; j < names.length; j++)
			{
				alt.push(Elroria.escape(names[j]));
			}
			re += "(" + alt.join("|") + ")";
			fields.push(t);
		}
		else if ("dMyhHms".indexOf(t.charAt(0)) >= 0)
		{
			re += t.length == 1 ? "(\\d{1,2})" : "(\\d{" + t.length + "})";
			fields.push(t);
		}
		else
		{
			re += Elroria.escape(Elroria.literal(t));
		}
	}
	var m = new RegExp("^" + re + "$", "i").exec(text);
	if (!m)
	{
		return null;
	}
	for (i = 0; i < fields.length; i++)
	{
		var f = fields[i], c = f.charAt(0), list = this.names(f), s = m[i + 1];
		if (!list)
		{
			v[c] = parseInt(s, 10);
			if (c == "y" && f.length < 3)
			{
				v.y += v.y < 30 ? 2000 : 1900;
			}
		}
		else if (c != "d")
		{
			for (j = 0; j < list.length; j++)
			{
				if (list[j].toLowerCase() == s.toLowerCase())
				{
					v[c] = c == "M" ? j + 1 : j;
				}
			}
		}
	}
	return v;
};

// Client object of BasicDatePicker and BDPLite: {id, displayType, dateFormat, culture, specialDates, autoPostBack, postBackScript, readOnly}.
Elroria.DatePicker = function (o)
{
	Elroria.copy(this, o);
	this.calendar = null;
};

// The control's element with the id suffix name, or null.
Elroria.DatePicker.prototype.el = function (name)
{
	return document.getElementById(this.id + "_" + name);
};

// The text of the text box, or the hidden value.
Elroria.DatePicker.prototype.getText = function ()
{
	return (this.el("TextBox") || this.el("Value")).value;
};

Elroria.DatePicker.prototype.isNull = function ()
{
	return this.getText() == "";
};

// The date the text holds (read by dateFormat, else by the culture's numericDateFormat), at midnight, or null.
Elroria.DatePicker.prototype.getSelectedDate = function ()
{
	var v = this.culture.parse(this.getText(), this.dateFormat) || this.culture.parse(this.getText(), this.culture.numericDateFormat || this.dateFormat);
	var date = v && new Date(v.y, v.M - 1, v.d);
	return date && date.getMonth() == v.M - 1 && date.getDate() == v.d ? date : null;
};

Elroria.DatePicker.prototype.isDate = function ()
{
	return this.isNull() || this.getSelectedDate() != null;
};

// Writes the date into the text box or the label and hidden value, closes the calendar and posts back when autoPostBack.
Elroria.DatePicker.prototype.setSelectedDate = function (date)
{
	var text = this.culture.format(date, this.dateFormat), box = this.el("TextBox"), label = this.el("Label"), value = this.el("Value");
	if (box)
	{
		box.value = text;
	}
	if (label)
	{
		label.textContent = text;
	}
	if (value)
	{
		value.value = text;
	}
	this.close();
	if (this.autoPostBack)
	{
		eval(this.postBackScript);
	}
};

// Opens the month calendar of the selected date (or today), or closes it when open.
Elroria.DatePicker.prototype.toggle = function ()
{
	if (this.calendar)
	{
		this.close();
	}
	else
	{
		var d = this.getSelectedDate() || new Date();
		this.show(new Date(d.getFullYear(), d.getMonth(), 1));
	}
};

Elroria.DatePicker.prototype.close = function ()
{
	if (this.calendar)
	{
		this.calendar.parentNode.removeChild(this.calendar);
		this.calendar = null;
	}
};

// Puts a link with text into cell; a click on it runs fn.
Elroria.DatePicker.prototype.link = function (cell, text, fn)
{
	var a = document.createElement("a");
	a.href = "#";
	a.appendChild(document.createTextNode(text));
	a.onclick = function ()
	{
		fn();
		return false;
	};
	cell.appendChild(a);
};

// Shows the calendar of the month that starts on month, next to the trigger (or the text).
Elroria.DatePicker.prototype.show = function (month)
{
	var self = this, c = this.culture, y = month.getFullYear(), m = month.getMonth(), table = document.createElement("table");
	table.className = "bdpCalendar";
	table.style.cssText = "position:absolute;z-index:100;background:#fff;border:1px solid #888";
	var row = table.insertRow(-1);
	this.link(row.insertCell(-1), "<", function () { self.show(new Date(y, m - 1, 1)); });
	var title = row.insertCell(-1);
	title.colSpan = 5;
	title.appendChild(document.createTextNode(c.monthNames[m] + " " + y));
	this.link(row.insertCell(-1), ">", function () { self.show(new Date(y, m + 1, 1)); });
	row = table.insertRow(-1);
	for (var i = 0; i < 7; i++)
	{
		row.insertCell(-1).appendChild(document.createTextNode(c.abbreviatedDayNames[(i + c.firstDayOfWeek) % 7]));
	}
	var day = new Date(y, m, 1 - (month.getDay() - c.firstDayOfWeek + 7) % 7);
	do
	{
		row = table.insertRow(-1);
		for (i = 0; i < 7; i++)
		{
			var cell = row.insertCell(-1);
			if (day.getMonth() == m)
			{
				this.day(cell, new Date(y, m, day.getDate()));
			}
			day.setDate(day.getDate() + 1);
		}
	}
	while (day.getMonth() == m);
	if (this.calendar)
	{
		this.calendar.parentNode.replaceChild(table, this.calendar);
	}
	else
	{
		var at = this.el("Trigger") || this.el("TextBox") || this.el("Label");
		at.parentNode.insertBefore(table, at.nextSibling);
	}
	this.calendar = table;
};

// Fills the cell of a day: marked when a special date, a link that picks it unless not selectable.
Elroria.DatePicker.prototype.day = function (cell, date)
{
	var self = this, sd = this.specialDates ? window[this.specialDates].getSpecialDate(date) : null;
	if (sd)
	{
		cell.className = sd.cssClass;
		cell.style.cssText = sd.style;
		cell.title = sd.text;
	}
	if (sd && !sd.selectable)
	{
		cell.appendChild(document.createTextNode(date.getDate()));
		return;
	}
	this.link(cell, date.getDate(), function ()
	{
		self.setSelectedDate(date);
		if (sd && sd.onclick)
		{
			window[sd.onclick](sd);
		}
	});
};

// Client object of TimePicker: {id, input or hourInput/minuteInput/secondInput/designatorInput, timeFormat, nullTimeText, culture}.
Elroria.TimePicker = function (o)
{
	Elroria.copy(this, o);
};

// The inputs' values with the pattern tokens they are read by: the whole timeFormat for a single input, else each input's token.
Elroria.TimePicker.prototype.parts = function ()
{
	if (this.input)
	{
		return [{value: document.getElementById(this.input).value, token: this.timeFormat}];
	}
	var ids = {h: this.hourInput, H: this.hourInput, m: this.minuteInput, s: this.secondInput, t: this.designatorInput}, toks = Elroria.tokens(this.timeFormat), parts = [];
	for (var i = 0; i < toks.length; i++)
	{
		var c = toks[i].charAt(0);
		if (ids[c])
		{
			parts.push({value: document.getElementById(ids[c]).value, token: toks[i]});
			ids[c] = null;
		}
	}
	return parts;
};

// True when every input (but the designator) is empty or shows the null time text.
Elroria.TimePicker.prototype.isNull = function ()
{
	var p = this.parts(), n = this.nullTimeText;
	for (var i = 0; i < p.length; i++)
	{
		var v = p[i].value;
		if (!/^t+$/.test(p[i].token) && v != "" && v != n && v != n.replace("{0}", p[i].token))
		{
			return false;
		}
	}
	return true;
};

// Seconds since midnight, or null when empty or not a valid time.
Elroria.TimePicker.prototype.getSelectedTime = function ()
{
	if (this.isNull())
	{
		return null;
	}
	var p = this.parts(), text = [], format = [];
	for (var i = 0; i < p.length; i++)
	{
		text.push(p[i].value);
		format.push(/^[hHms]+$/.test(p[i].token) ? p[i].token.charAt(0) : p[i].token);
	}
	var v = this.culture.parse(text.join("|"), format.join("|"));
	if (!v || v.H > 23 || v.h < 1 || v.h > 12 || v.m > 59 || v.s > 59)
	{
		return null;
	}
	return ((v.H != null ? v.H : v.h % 12 + (v.t ? 12 : 0)) * 60 + (v.m || 0)) * 60 + (v.s || 0);
};

Elroria.TimePicker.prototype.isTime = function ()
{
	return this.isNull() || this.getSelectedTime() != null;
};
