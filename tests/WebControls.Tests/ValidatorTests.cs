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
	public class ValidatorTests
	{
		private readonly Host host;

		public ValidatorTests(Host host)
		{
			this.host = host;
		}

		// Types a, b (dates) and t, u (times) into Validators.aspx, submits it and returns the ids of the validators that show their message.
		[Theory]
		[InlineData("7/5/2025", "7/1/2025", "1:00 PM", "11:30 AM", "Cmp,OCmp,Cust,TCmp,TDiff")]
		[InlineData("3/1/2024", "3/20/2024", "9:00 AM", "11:30 AM", "CmpC,Rng,ORng,Diff,Re")]
		[InlineData("", "no date", "1:00 PM", "25:00 PM", "Req,IsD,OReq,IsT")]
		[InlineData("7/5/2025", "", "1:00 PM", "11:30 AM", "Diff,Cust,TCmp,TDiff,CustNo")]
		public void PostBack_ShowsTheMessagesOfInvalidValidators(string a, string b, string t, string u, string failed)
		{
			Dictionary<string, string> form = Regex.Matches(host.Get("Validators.aspx"), "<input type=\"hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"")
				.Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
			form["A$TextBox"] = a;
			form["B$TextBox"] = b;
			form["T$Time"] = t;
			form["U$Time"] = u;
			form["Submit"] = "Submit";
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Host.Url + "Validators.aspx");
			request.Content = new FormUrlEncodedContent(form);

			Assert.Equal(failed, string.Join(",", Regex.Matches(host.Send(request), "<span id=\"(\\w+)\"[^>]* style=\"color:Red;\"").Cast<Match>().Select(m => m.Groups[1].Value)));
		}

		[Fact]
		public void Page_NamesEvaluationFunctionsThatValidationJsDefines()
		{
			string page = host.Get("Validators.aspx");
			string script = Regex.Matches(page, "<script src=\"(/WebResource.axd[^\"]*)\"").Cast<Match>()
				.Select(m => host.Get(WebUtility.HtmlDecode(m.Groups[1].Value))).Single(s => s.Contains("function BasicValidatorResult"));
			MatchCollection names = Regex.Matches(page, "evaluationfunction(?:=| = )\"(\\w+)\"");

			Assert.Equal(17, names.Count);
			foreach (Match name in names)
				Assert.Matches("(function|var) " + name.Groups[1].Value + "\\b", script);
		}
	}
}
