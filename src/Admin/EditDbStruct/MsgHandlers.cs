/*
 * Builds whole stand-alone HTML pages for showing an error or an informational message, and
 * callers write the returned string to the response and then end it, as BrowseTable and NewTable
 * do. Both methods share one layout: a centred 400-pixel box styled by StyleSheets/css.css, with a
 * close image in its header. They differ only in the header title, the icon and the body text. The
 * stylesheet and image paths are relative, so they resolve against the URL of the page that writes
 * the markup.
 */
using System;

namespace XpGridFrame.Admin.EditDbStruct
{
	/// <summary>
	/// Summary description for MsgHandlers.
	/// </summary>
	public class MsgHandlers
	{
		/// <summary>
		/// Only a constructor; both methods are static and need no instance.
		/// </summary>
		public MsgHandlers()
		{
		}
		/// <summary>
		/// The page title says SQL Server Error whatever the exception type, so any exception
		/// passed in is shown under that heading.
		/// </summary>
		public static string DisplayError(Exception ex)
		{
			string message = "<html>";
			message += "<head>";
			message += "<LINK href=\"StyleSheets/css.css\" type=\"text/css\" rel=\"stylesheet\">";
			message += "</head>";
			message += "<body>";
			message += "<table width=\"100%\" height=\"90%\">";
			message += "<tr><td valign=\"middle\">";
			message += "<center>";
			message += "<table class=\"TableStyle\" cellpadding=\"0\" cellspacing=\"0\" width=\"400\">";
			message += "<tr><td class=\"WindowHeader\">";
			// Hovering swaps the image named CloseImage between close.gif and close_over.gif;
			// clicking goes back one page in browser history.
			message += "<a href=\"javascript:history.back();\" ONMOUSEOUT=\"document['CloseImage'].src = 'images/close.gif';\" ONMOUSEOVER=\"document['CloseImage'].src = 'images/close_over.gif';\">";
			message += "<img src=\"images/close.gif\" align=\"right\" border=\"0\" name=\"CloseImage\"></a>";
			message += "&nbsp;SQL Server Error";
			message += "</td></tr>";
			message += "<tr><td class=\"TableHeader\" align=\"center\">";
			message += "<table cellpadding=\"10\" class=\"MainStyle\"><tr><Td align=\"center\">";
			message += "<img src=\"images/IconCritical.gif\" align=\"left\">";
			message += "<h2>" + ex.Message + "</h2><br>";
			// The Error Code is the exception object's hash code, not a database error number, so
			// it changes from one exception instance to the next.
			message += "Error Code: " + ex.GetHashCode() + "&nbsp;&nbsp;";
			message += "Source: " + ex.Source + "<br><br>";
			message += "</td></tr></table>";
			message += "</td></tr>";
			message += "</table><br>";
			message += "</td></tr>";
			message += "</table><br>";
			message += "</body>";
			message += "</html>";
			return message;

		}
		/// <summary>
		/// Uses the same frame as DisplayError, with the information icon and an outer table height
		/// of 80% instead of 90%. The message is placed in the markup verbatim, so a caller may
		/// pass HTML.
		/// </summary>
		public static string DisplayMessage(string message)
		{
			string html = "<html>";
			html += "<head>";
			html += "<LINK href=\"StyleSheets/css.css\" type=\"text/css\" rel=\"stylesheet\">";
			html += "</head>";
			html += "<body>";
			html += "<table width=\"100%\" height=\"80%\">";
			html += "<tr><td valign=\"middle\">";
			html += "<center>";
			html += "<table class=\"TableStyle\" cellpadding=\"0\" cellspacing=\"0\" width=\"400\">";
			html += "<tr><td class=\"WindowHeader\">";
			html += "<a href=\"javascript:history.back();\" ONMOUSEOUT=\"document['CloseImage'].src = 'images/close.gif';\" ONMOUSEOVER=\"document['CloseImage'].src = 'images/close_over.gif';\">";
			html += "<img src=\"images/close.gif\" align=\"right\" border=\"0\" name=\"CloseImage\"></a>";
			html += "&nbsp;ASP Enterprise Manager Message";
			html += "</td></tr>";
			html += "<tr><td class=\"TableHeader\" align=\"center\">";
			html += "<table cellpadding=\"10\" class=\"MainStyle\" width=\"100%\"><tr><Td align=\"center\">";
			html += "<img src=\"images/IconInformation.gif\" align=\"left\">";
			html += message + "<br><br>";
			html += "</td></tr></table>";
			html += "</td></tr>";
			html += "</table><br>";
			html += "</td></tr>";
			html += "</table><br>";
			html += "</body>";
			html += "</html>";
			return html;
		}
	}
}
