// Client evaluation functions of the NorriTro.WebControls validators. Each reads its validator's expandos (or attributes), reads the
// picker's client object window[controltovalidate], shows or hides the message through the page's validation script and returns
// the answer of the validator's EvaluateIsValid. A picker without a date (or time) it can read counts as empty, as IsNull on the server.

// The older validators render their values as attributes: copies them onto the validator objects before the page's script reads them.
var BasicValidatorOnLoad = window.ValidatorOnLoad;
window.ValidatorOnLoad = function ()
{
	for (var i = 0; i < Page_Validators.length; i++)
	{
		var v = Page_Validators[i], a = v.attributes;
		for (var j = 0; j < a.length; j++)
		{
			if (typeof v[a[j].name] == "undefined")
			{
				v[a[j].name] = a[j].value;
			}
		}
	}
	BasicValidatorOnLoad();
};

// Shows or hides the validator's message and returns valid.
function BasicValidatorResult(v, valid)
{
	if (valid)
	{
		ValidatorSucceeded(v);
	}
	else
	{
		ValidatorFailed(v);
	}
	return valid;
}

// Compares two values by a ValidationCompareOperator name (Equal when none; DataTypeCheck is always true).
function BasicCompare(left, right, op)
{
	return op == "NotEqual" ? left != right : op == "GreaterThan" ? left > right : op == "GreaterThanEqual" ? left >= right
		: op == "LessThan" ? left < right : op == "LessThanEqual" ? left <= right : op == "DataTypeCheck" || left == right;
}

// Local midnight of the day y-m-d (m from 1, years below 100 as they are) in milliseconds.
function BasicMakeDate(y, m, d)
{
	var date = new Date(2000, 0, 1);
	date.setFullYear(y, m - 1, d);
	return date.getTime();
}

// DateTime.MinValue, the server's date of an empty picker.
var BasicMinDate = BasicMakeDate(1, 1, 1);

// Reads a date written by ToShortDateString: three numbers in the validator's dateorder ("mdy", "dmy" or "ymd").
function BasicShortDate(s, v)
{
	var n = s.match(/\d+/g), o = v.dateorder;
	return BasicMakeDate(n[o.indexOf("y")], n[o.indexOf("m")], n[o.indexOf("d")]);
}

// The date of the picker with the client id in milliseconds, or null when it has none.
function BasicDateValue(id)
{
	var d = window[id].getSelectedDate();
	return d ? d.getTime() : null;
}

// The picker's date formatted by its dateFormat (SelectedDateFormatted), or "" when it has none.
function BasicDateText(id)
{
	var c = window[id], d = c.getSelectedDate();
	return d ? c.culture.format(d, c.dateFormat) : "";
}

// Reads a TimeSpan written by ToString ("hh:mm:ss") in seconds.
function BasicSeconds(s)
{
	var n = s.split(":");
	return n[0] * 3600 + n[1] * 60 + parseFloat(n[2]);
}

// DateRequiredValidator and RequiredFieldValidator: the picker has a date.
function BasicDateRequiredValidatorEvaluateIsValid(v)
{
	return BasicValidatorResult(v, BasicDateValue(v.controltovalidate) != null);
}
var BasicRequiredFieldValidatorEvaluateIsValid = BasicDateRequiredValidatorEvaluateIsValid;

// DateCompareValidator: the date against controltocompare (valid when that is empty) or valuetocompare ("MMMM d, yyyy HH:mm:ss").
function BasicDateCompareValidatorEvaluateIsValid(v)
{
	var left = BasicDateValue(v.controltovalidate);
	var right = v.controltocompare ? BasicDateValue(v.controltocompare) : v.valuetocompare ? new Date(v.valuetocompare).getTime() : BasicMinDate;
	return BasicValidatorResult(v, left == null || right == null || BasicCompare(left, right, v.operator));
}

// CompareValidator: the date against controltocompare (valid when that is empty) or valuetocompare (ToShortDateString); no
// valuetocompare counts as DateTime.MinValue.
function BasicCompareValidatorEvaluateIsValid(v)
{
	var left = BasicDateValue(v.controltovalidate);
	var right = v.controltocompare ? BasicDateValue(v.controltocompare) : v.valuetocompare ? BasicShortDate(v.valuetocompare, v) : BasicMinDate;
	return BasicValidatorResult(v, left == null || right == null || BasicCompare(left, right, v.operator));
}

// DateRangeValidator and RangeValidator: the date within minimumvalue and maximumvalue (ToShortDateString).
function BasicDateRangeValidatorEvaluateIsValid(v)
{
	var d = BasicDateValue(v.controltovalidate);
	return BasicValidatorResult(v, d == null || d >= BasicShortDate(v.minimumvalue, v) && d <= BasicShortDate(v.maximumvalue, v));
}
var BasicRangeValidatorEvaluateIsValid = BasicDateRangeValidatorEvaluateIsValid;

// DifferenceValidator: the days from the date to the date of controltocompare against difference; valid when both are empty or
// there is no controltocompare.
function BasicDifferenceValidatorEvaluateIsValid(v)
{
	var d1 = BasicDateValue(v.controltovalidate), d2 = v.controltocompare ? BasicDateValue(v.controltocompare) : null;
	return BasicValidatorResult(v, !v.controltocompare || d1 == null && d2 == null
		|| d1 != null && d2 != null && BasicCompare(Math.round((d2 - d1) / 864e5), Number(v.difference), v.operator));
}

// IsDateValidator: the text is empty or a date.
function BasicIsDateValidatorEvaluateIsValid(v)
{
	return BasicValidatorResult(v, window[v.controltovalidate].isDate());
}

// CustomValidator: calls clientvalidationfunction(validator, args) with args.Value the formatted date, unless the picker is empty;
// with no controltovalidate, args.Value is "".
function BasicCustomValidatorEvaluateIsValid(v)
{
	var args = {Value: v.controltovalidate ? BasicDateText(v.controltovalidate) : "", IsValid: true};
	if ((args.Value != "" || !v.controltovalidate) && v.clientvalidationfunction)
	{
		window[v.clientvalidationfunction](v, args);
	}
	return BasicValidatorResult(v, args.IsValid);
}

// RegularExpressionValidator: the formatted date, when there is one, matches validationexpression as a whole.
function BasicRegularExpressionValidatorEvaluateIsValid(v)
{
	var text = BasicDateText(v.controltovalidate), m = new RegExp(v.validationexpression).exec(text);
	return BasicValidatorResult(v, text == "" || m != null && m[0] == text);
}

// IsTimeValidator: the time picker is empty or holds a time.
function BasicIsTimeValidatorEvaluateIsValid(v)
{
	return BasicValidatorResult(v, window[v.controltovalidate].isTime());
}

// TimeCompareValidator: the time against controltocompare or valuetocompare; valid when either is empty.
function BasicTimeCompareValidatorEvaluateIsValid(v)
{
	var left = window[v.controltovalidate].getSelectedTime();
	var right = v.controltocompare ? window[v.controltocompare].getSelectedTime() : v.valuetocompare ? BasicSeconds(v.valuetocompare) : null;
	return BasicValidatorResult(v, left == null || right == null || BasicCompare(left, right, v.operator));
}

// TimeDifferenceValidator: the milliseconds from the time to the time of controltocompare against difference; valid when either is
// empty or there is no controltocompare.
function BasicTimeDifferenceValidatorEvaluateIsValid(v)
{
	var t1 = window[v.controltovalidate].getSelectedTime(), t2 = v.controltocompare ? window[v.controltocompare].getSelectedTime() : null;
	return BasicValidatorResult(v, t1 == null || t2 == null || BasicCompare((t2 - t1) * 1000, Number(v.difference), v.operator));
}
