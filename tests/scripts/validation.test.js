// Runs validation.js with the picker scripts in a jsdom page holding the validators of example/Validators.aspx as the server renders them:
// attributes for the older validators, expandos for the others; the page's validation script is stood in for by its three functions.
const test = require("node:test");
const assert = require("node:assert");
const fs = require("fs");
const { JSDOM } = require("jsdom");

const culture = "{monthNames:'January February March April May June July August September October November December'.split(' '), " +
	"abbreviatedMonthNames:'Jan Feb Mar Apr May Jun Jul Aug Sep Oct Nov Dec'.split(' '), dayNames:'Sunday Monday Tuesday Wednesday Thursday Friday Saturday'.split(' '), " +
	"abbreviatedDayNames:'Sun Mon Tue Wed Thu Fri Sat'.split(' '), firstDayOfWeek:0, amDesignator:'AM', pmDesignator:'PM'}";

// id: [attributes, expandos]; every validator also gets controltovalidate (A unless named) and, for dates, dateorder.
const validators = {
	Req: ["", "evaluationfunction:'BasicDateRequiredValidatorEvaluateIsValid'"],
	Cmp: ["", "evaluationfunction:'BasicDateCompareValidatorEvaluateIsValid', controltocompare:'B', operator:'LessThan'"],
	CmpC: ["", "evaluationfunction:'BasicDateCompareValidatorEvaluateIsValid', valuetocompare:'June 1, 2025 00:00:00', operator:'GreaterThanEqual'"],
	Rng: ["", "evaluationfunction:'BasicDateRangeValidatorEvaluateIsValid', minimumvalue:'1/1/2025', maximumvalue:'12/31/2025'"],
	IsD: ["", "evaluationfunction:'BasicIsDateValidatorEvaluateIsValid', controltovalidate:'B'"],
	OCmp: ["evaluationfunction='BasicCompareValidatorEvaluateIsValid' controltocompare='B' operator='LessThan'", ""],
	ORng: ["evaluationfunction='BasicRangeValidatorEvaluateIsValid' maximumvalue='12/31/2025' minimumvalue='1/1/2025'", ""],
	OReq: ["evaluationfunction='BasicRequiredFieldValidatorEvaluateIsValid' initialvalue=''", ""],
	Diff: ["evaluationfunction='BasicDifferenceValidatorEvaluateIsValid' controltocompare='B' difference='7' operator='LessThanEqual'", ""],
	Cust: ["evaluationfunction='BasicCustomValidatorEvaluateIsValid' clientvalidationfunction='check'", ""],
	Re: ["evaluationfunction='BasicRegularExpressionValidatorEvaluateIsValid' validationexpression='\\d+/\\d+/2025'", ""],
	IsT: ["", "evaluationfunction:'BasicIsTimeValidatorEvaluateIsValid', controltovalidate:'U'"],
	TCmp: ["", "evaluationfunction:'BasicTimeCompareValidatorEvaluateIsValid', controltovalidate:'T', controltocompare:'U', operator:'LessThan'"],
	TDiff: ["", "evaluationfunction:'BasicTimeDifferenceValidatorEvaluateIsValid', controltovalidate:'T', controltocompare:'U', difference:'3600000', operator:'GreaterThanEqual'"],
	DiffNo: ["evaluationfunction='BasicDifferenceValidatorEvaluateIsValid' difference='7'", ""],
	TDiffNo: ["", "evaluationfunction:'BasicTimeDifferenceValidatorEvaluateIsValid', controltovalidate:'T', difference:'3600000'"],
	CustNo: ["evaluationfunction='BasicCustomValidatorEvaluateIsValid' clientvalidationfunction='both'", "controltovalidate:undefined"]
};

function page()
{
	let body = "<input id='A_TextBox'><input id='B_TextBox'><input id='T_Time'><input id='U_Time'>", script = "";
	for (const id in validators)
	{
		body += "<span id='" + id + "' " + validators[id][0] + " style='visibility:hidden'></span>";
		script += "Object.assign(document.getElementById('" + id + "'), {controltovalidate:'A', dateorder:'mdy'}, {" + validators[id][1] + "});";
	}
	const w = new JSDOM("<form>" + body + "</form>", { runScripts: "outside-only" }).window;
	w.eval("function ValidatorOnLoad() { for (var i = 0; i < Page_Validators.length; i++) Page_Validators[i].evaluationfunction = window[Page_Validators[i].evaluationfunction]; }" +
		"function ValidatorSucceeded(v) { v.style.visibility = 'hidden'; } function ValidatorFailed(v) { v.style.visibility = 'visible'; }" +
		"function check(v, args) { args.IsValid = /2024$/.test(args.Value); }" +
		"function both(v, args) { args.IsValid = !A.getSelectedDate() || !!B.getSelectedDate(); }");
	for (const f of ["elroria.js", "validation.js"])
	{
		w.eval(fs.readFileSync(__dirname + "/../../001_NorriTroWebControls/Scripts/" + f, "utf8"));
	}
	w.eval(script + "var Page_Validators = [].slice.call(document.getElementsByTagName('span')); ValidatorOnLoad();" +
		"var BDPCulture_en_US = new Elroria.Culture(" + culture + ");" +
		"var A = new Elroria.DatePicker({id:'A', dateFormat:'M/d/yyyy', culture:BDPCulture_en_US}), B = new Elroria.DatePicker({id:'B', dateFormat:'M/d/yyyy', culture:BDPCulture_en_US});" +
		"var T = new Elroria.TimePicker({id:'T', input:'T_Time', timeFormat:'h:mm tt', nullTimeText:'', culture:BDPCulture_en_US}), U = new Elroria.TimePicker({id:'U', input:'U_Time', timeFormat:'h:mm tt', nullTimeText:'', culture:BDPCulture_en_US});");
	return w;
}

// Types the values, runs every evaluation function and returns the ids of those that answer false, checking that just these show their message.
function failed(w, a, b, t, u)
{
	[["A_TextBox", a], ["B_TextBox", b], ["T_Time", t], ["U_Time", u]].forEach(([id, value]) => w.document.getElementById(id).value = value);
	const ids = w.Page_Validators.filter(v => !v.evaluationfunction(v)).map(v => v.id);
	assert.deepStrictEqual(w.Page_Validators.filter(v => v.style.visibility == "visible").map(v => v.id), ids);
	return ids.join(",");
}

test("each evaluation function gives the answer of its validator on the server (ValidatorTests)", () =>
{
	const w = page();
	assert.strictEqual(failed(w, "7/5/2025", "7/1/2025", "1:00 PM", "11:30 AM"), "Cmp,OCmp,Cust,TCmp,TDiff");
	assert.strictEqual(failed(w, "3/1/2024", "3/20/2024", "9:00 AM", "11:30 AM"), "CmpC,Rng,ORng,Diff,Re");
	assert.strictEqual(failed(w, "", "no date", "1:00 PM", "25:00 PM"), "Req,IsD,OReq,IsT");
});

test("CompareValidator passes an empty control to compare; no control to compare or validate; TimeCompareValidator reads a constant", () =>
{
	const w = page();
	Object.assign(w.document.getElementById("TCmp"), {controltocompare: "", valuetocompare: "12:00:00"});
	assert.strictEqual(failed(w, "7/5/2025", "", "1:00 PM", "11:30 AM"), "Diff,Cust,TCmp,TDiff,CustNo");
	Object.assign(w.document.getElementById("OCmp"), {controltocompare: "", operator: "GreaterThan"});
	assert.strictEqual(failed(w, "7/5/2025", "", "11:00 AM", "11:30 AM"), "Diff,Cust,TDiff,CustNo");
});
