using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace WebControls.Tests
{
	[Collection("Host")]
	public class PageTests
	{
		private const string Notice = "<span class=\"bdpLicenseNotice\">NorriTro.WebControls: no valid license key for this server.</span>";
		private readonly Host host;

		public PageTests(Host host)
		{
			this.host = host;
		}

		private static string Attribute(string tag, string name)
		{
			return WebUtility.HtmlDecode(Regex.Match(tag, " " + name + "=\"([^\"]*)\"").Groups[1].Value);
		}

		// Gets Default.aspx and posts its form back as a browser does, with the given name/value pairs typed in and Submit clicked.
		private string PostBack(params string[] values)
		{
			string page = host.Get("Default.aspx");
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (Match input in Regex.Matches(page, "<input [^>]*type=\"(hidden|text)\"[^>]*>"))
				form[Attribute(input.Value, "name")] = Attribute(input.Value, "value");
			foreach (Match select in Regex.Matches(page, "<select .*?</select>", RegexOptions.Singleline))
			{
				Match option = Regex.Match(select.Value, "<option selected=[^>]*>");
				form[Attribute(select.Value, "name")] = Attribute(option.Success ? option.Value : Regex.Match(select.Value, "<option[^>]*>").Value, "value");
			}
			form["Submit"] = "Submit";
			for (int i = 0; i < values.Length; i += 2)
				form[values[i]] = values[i + 1];
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Host.Url + "Default.aspx");
			request.Content = new FormUrlEncodedContent(form);
			return host.Send(request);
		}

		[Fact]
		public void PostBack_ReadsEachPickersValue()
		{
			string page = PostBack("Start$TextBox", "2025-03-15", "Lite$TextBox", "3/16/2025",
				"MultipleTextBox$Hour", "2", "MultipleTextBox$Minute", "30", "MultipleTextBox$Designator", "PM",
				"SingleTextBox$Time", "2:30 PM",
				"MultipleDropDownList$Hour", "2", "MultipleDropDownList$Minute", "30", "MultipleDropDownList$Designator", "PM",
				"SingleDropDownList$Time", "2:30 PM");

			Assert.Contains("Start 2025-03-15 IsDate=True IsNull=False; Lite 2025-03-16 IsDate=True IsNull=False; "
				+ "MultipleTextBox 14:30:00 IsTime=True; SingleTextBox 14:30:00 IsTime=True; "
				+ "MultipleDropDownList 14:30:00 IsTime=True; SingleDropDownList 14:30:00 IsTime=True", page);
		}

		[Fact]
		public void PostBack_TextThatIsNoDateOrTime_IsFalse()
		{
			string page = PostBack("Start$TextBox", "2025-13-45", "SingleTextBox$Time", "25:61 PM", "MultipleTextBox$Hour", "25", "Shown$Value", "R&D day");

			Assert.Matches("Start [^;]* IsDate=False", page);
			Assert.Matches("SingleTextBox [^;]* IsTime=False", page);
			Assert.Matches("MultipleTextBox [^;]* IsTime=False", page);
			Assert.Contains("<span id=\"Shown_Label\">R&amp;D day</span>", page);
		}

		[Fact]
		public void Get_RendersEachDisplayTypesParts()
		{
			string page = host.Get("Default.aspx");

			foreach (string part in new string[] { "id=\"Start_TextBox\"", "id=\"Start_Trigger\"", "id=\"Lite_TextBox\"",
				"id=\"MultipleTextBox_Hour\"", "id=\"MultipleTextBox_Minute\"", "<select name=\"MultipleTextBox$Designator\"",
				"id=\"SingleTextBox_Time\"", "<select name=\"SingleDropDownList$Time\"", "<select name=\"MultipleDropDownList$Hour\"",
				"<select name=\"MultipleDropDownList$Minute\"", "<select name=\"MultipleDropDownList$Designator\"",
				"var BDPCulture_en_US = new Elroria.Culture(", "new Elroria.DatePicker({id:\"Start\"", "new Elroria.TimePicker({id:\"SingleTextBox\"" })
				Assert.Contains(part, page);
		}

		[Fact]
		public void SpecialDates_AfterPostBack_KeepDatesAddedInCode()
		{
			string page = PostBack();

			Assert.Contains("date:new Date(2025, 11, 25), text:\"Christmas\"", page);
			Assert.Contains("date:new Date(2025, 0, 1), text:\"New Year\"", page);
			Assert.Contains("text:\"Independence Day\"", page);
		}

		[Fact]
		public void NonLocalRequest_GetsLicenceNotice()
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.2:8085/Default.aspx");
			request.Headers.Host = "webcontrols.example";

			Assert.Contains(Notice, host.Send(request));
			Assert.DoesNotContain(Notice, host.Get("Default.aspx"));
		}

		[Fact]
		public void ScriptManagerPage_GetsPickersScripts()
		{
			string page = host.Get("Ajax.aspx");
			Match include = Regex.Matches(page, "<script src=\"([^\"]*(?:Web|Script)Resource\\.axd[^\"]*)\"").Cast<Match>()
				.First(m => host.Get(WebUtility.HtmlDecode(m.Groups[1].Value)).Contains("Elroria.DatePicker"));

			Assert.InRange(include.Index, 0, page.IndexOf("new Elroria.DatePicker({id:\"Start\""));
			Assert.Contains("new Elroria.TimePicker({id:\"Time\"", page);
		}
	}
}
