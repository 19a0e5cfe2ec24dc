/*
 * Abstract contract for date controls built on BDPControl: the selected date, whether no date is
 * set, and the date as formatted text, none of them themeable.
 */
using System;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using NorriTro.WebControls;

namespace NorriTro.WebControls
{
	/// <summary>
	/// Summary description for DateControlBase.
	/// </summary>
	public abstract class DateControlBase : BDPControl
	{
		[
		Themeable(false)
		]
		public abstract DateTime SelectedDate{get; set;}
		[
		Themeable(false)
		]
		public abstract bool IsNull{get;}
		[
		Themeable(false)
		]
		public abstract string SelectedDateFormatted{get;}

	}
}
