// Runs the picker scripts (001_NorriTroWebControls/Scripts) in a jsdom page rendered as the controls render it.
const test = require("node:test");
const assert = require("node:assert");
const fs = require("fs");
const { JSDOM } = require("jsdom");

const culture = "{monthNames:'January February March April May June July August September October November December'.split(' '), " +
	"abbreviatedMonthNames:'Jan Feb Mar Apr May Jun Jul Aug Sep Oct Nov Dec'.split(' '), dayNames:'Sunday Monday Tuesday Wednesday Thursday Friday Saturday'.split(' '), " +
	"abbreviatedDayNames:'Sun Mon Tue Wed Thu Fri Sat'.split(' '), firstDayOfWeek:0, amDesignator:'AM', pmDesignator:'PM'}";

function page(body, script)
{
	const w = new JSDOM("<form>" + body + "</form>", { runScripts: "outside-only" }).window;
	for (const f of ["elroria.js", "specialdates.js"])
	{
		w.eval(fs.readFileSync(__dirname + "/../../001_NorriTroWebControls/Scripts/" + f, "utf8"));
	}
	w.eval("var BDPCulture_en_US = new Elroria.Culture(" + culture + ");" + script);
	return w;
}

function day(w, n)
{
	return [...w.document.querySelectorAll("table.bdpCalendar td")].find(td => td.textContent == n);
}

test("picking a day writes the date by dateFormat (text box, label)", () =>
{
	let w = page("<input id='P_TextBox' value='2/10/2024'><input type='button' id='P_Trigger'>",
		"var P = new Elroria.DatePicker({id:'P', displayType:'TextBoxAndButton', dateFormat:'M/d/yyyy', culture:BDPCulture_en_US, specialDates:'', autoPostBack:false, postBackScript:'', readOnly:false});");
	w.P.toggle();
	day(w, 15).firstChild.click();
	assert.strictEqual(w.document.getElementById("P_TextBox").value, "2/15/2024");
	assert.strictEqual(w.document.querySelector("table"), null);
	assert.strictEqual(w.P.getSelectedDate().getTime(), new w.Date(2024, 1, 15).getTime());

	w = page("<span id='L_Label'></span><input type='hidden' id='L_Value' value='Thursday, 15 de February 24'><a href='#' id='L_Trigger'>...</a>",
		"var posted = false; var L = new Elroria.DatePicker({id:'L', displayType:'LabelAndHyperLink', dateFormat:\"dddd, d' de 'MMMM yy\", culture:BDPCulture_en_US, specialDates:'', autoPostBack:true, postBackScript:'posted = true', readOnly:false});");
	w.L.toggle();
	assert.strictEqual(w.document.getElementById("L_Trigger").nextSibling.rows[0].cells[1].textContent, "February 2024");
	w.document.querySelector("table a").click();
	day(w, 1).firstChild.click();
	assert.strictEqual(w.document.getElementById("L_Label").textContent, "Monday, 1 de January 24");
	assert.strictEqual(w.document.getElementById("L_Value").value, "Monday, 1 de January 24");
	assert.strictEqual(w.posted, true);
});

test("validator members read the text by dateFormat", () =>
{
	const w = page("<input id='P_TextBox'>", "var P = new Elroria.DatePicker({id:'P', dateFormat:'dd.MM.yyyy', culture:BDPCulture_en_US});");
	const box = w.document.getElementById("P_TextBox");
	assert.deepStrictEqual([w.P.isNull(), w.P.isDate(), w.P.getSelectedDate()], [true, true, null]);
	box.value = "30.02.2024";
	assert.deepStrictEqual([w.P.isNull(), w.P.isDate()], [false, false]);
	box.value = "29.02.2024";
	assert.strictEqual(w.P.isDate(), true);
});

test("special dates are marked; one not selectable cannot be picked", () =>
{
	const w = page("<input id='P_TextBox' value='2/1/2024'><img id='P_Trigger'>",
		"var SD = new Elroria.SpecialDates(new Array(new Elroria.SpecialDate({cssClass:'bdpSpecialDate holiday', style:'color:Red;', date:new Date(2024, 1, 14), text:'Valentine', value:'v14', selectable:true, onclick:'picked'}), " +
		"new Elroria.SpecialDate({cssClass:'bdpSpecialDate', style:'', date:new Date(2024, 1, 20), text:'Closed', value:'', selectable:false, onclick:''})));" +
		"function picked(sd) { window.got = sd.value; }" +
		"var P = new Elroria.DatePicker({id:'P', displayType:'TextBoxAndImage', dateFormat:'M/d/yyyy', culture:BDPCulture_en_US, specialDates:'SD', autoPostBack:false, postBackScript:'', readOnly:false});");
	w.P.toggle();
	const closed = day(w, 20), valentine = day(w, 14);
	assert.deepStrictEqual([valentine.className, valentine.style.color, valentine.title], ["bdpSpecialDate holiday", "red", "Valentine"]);
	assert.strictEqual(closed.title, "Closed");
	assert.strictEqual(closed.querySelector("a"), null);
	closed.click();
	assert.strictEqual(w.document.getElementById("P_TextBox").value, "2/1/2024");
	valentine.firstChild.click();
	assert.strictEqual(w.document.getElementById("P_TextBox").value, "2/14/2024");
	assert.strictEqual(w.got, "v14");
});

test("the time picker reads each display type", () =>
{
	const time = (body, args) => page(body, "var T = new Elroria.TimePicker({id:'T', " + args + ", nullTimeText:'--', culture:BDPCulture_en_US});");
	let w = time("<input id='T_Time' value='2:30 PM'>", "input:'T_Time', timeFormat:'h:mm tt'");
	assert.strictEqual(w.T.getSelectedTime(), 52200);
	w.document.getElementById("T_Time").value = "13:30 PM";
	assert.deepStrictEqual([w.T.isTime(), w.T.getSelectedTime()], [false, null]);

	w = time("<select id='T_Time'><option>--</option><option selected>14:30</option></select>", "input:'T_Time', timeFormat:'HH:mm'");
	assert.strictEqual(w.T.getSelectedTime(), 52200);
	w.document.getElementById("T_Time").value = "--";
	assert.deepStrictEqual([w.T.isNull(), w.T.isTime(), w.T.getSelectedTime()], [true, true, null]);

	w = time("<input id='T_Hour' value='9'>:<input id='T_Minute' value='05'>:<input id='T_Second' value='07'>", "hourInput:'T_Hour', minuteInput:'T_Minute', secondInput:'T_Second', timeFormat:'HH:mm:ss'");
	assert.strictEqual(w.T.getSelectedTime(), 32707);
	w.document.getElementById("T_Minute").value = "75";
	assert.strictEqual(w.T.isTime(), false);

	w = time("<select id='T_Hour'><option>12</option></select><select id='T_Minute'><option>00</option><option selected>30</option></select><select id='T_Designator'><option>AM</option><option>PM</option></select>",
		"hourInput:'T_Hour', minuteInput:'T_Minute', designatorInput:'T_Designator', timeFormat:'hh:mm tt'");
	assert.strictEqual(w.T.getSelectedTime(), 1800);
	w.document.getElementById("T_Designator").value = "PM";
	assert.strictEqual(w.T.getSelectedTime(), 45000);
});
