/*
 * A scripted browser for the tests that talks to the running site over HTTP. Send makes each
 * request with one shared cookie container, follows 3xx redirects itself, and stores the final Url
 * and Html, then ReadForm rebuilds Fields from that page's inputs, selects and textareas. A test
 * edits Fields and calls Click or PostBack. Both copy Fields, add the button or event entries, and
 * let Post encode them to the first form's action. Fields is replaced on every response, so
 * changes must be made after loading the page they are meant for.
 */
namespace XpGridFrame.Tests
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Text.RegularExpressions;

	/// <summary>
	/// A user's browser: it keeps the cookies, follows redirects, reads the page's form (hidden
	/// fields, boxes, checked boxes, selected options) and posts it back with what a test sets.
	/// </summary>
	public class Browser
	{
		/// <summary>
		/// Get resolves paths against this base, so a SITE_URL with a path part should end in a
		/// slash, or its last segment is replaced.
		/// </summary>
		public static readonly string Site = Environment.GetEnvironmentVariable("SITE_URL") == null ? "http://127.0.0.1:8080/" : Environment.GetEnvironmentVariable("SITE_URL");
		/// <summary>
		/// One container for all requests keeps the sign-in cookie from SignedIn for every later
		/// page.
		/// </summary>
		private CookieContainer cookies = new CookieContainer();
		public Uri Url;
		public string Html;
		public Hashtable Fields = new Hashtable();

		public static Browser SignedIn(string userName, string passWord)
		{
			// The login page is loaded first so the post carries its hidden state fields. The
			// outcome of the sign-in is not checked here; a failed sign-in only shows in later
			// pages.
			Browser browser = new Browser();
			browser.Get("login.aspx");
			browser.Fields["edtUserName"] = userName;
			browser.Fields["edtPassWord"] = passWord;
			browser.Click("ImageButton1.x");
			return browser;
		}

		/// <summary>Opens a page by its path from the site's root.</summary>
		public string Get(string path)
		{
			return Send(new Uri(new Uri(Site), path), null);
		}

		/// <summary>Posts the form as a click on the named button (an image button's name ends in .x).</summary>
		public string Click(string name)
		{
			Hashtable values = (Hashtable)Fields.Clone();
			// An image button posts click coordinates instead of a value, so
			// Click("ImageButton1.x") sends ImageButton1.x=1 and ImageButton1.y=1. Other buttons
			// send the value attribute of the input with exactly that name; if there is none, the
			// value is null and Post leaves it out.
			values[name] = name.EndsWith(".x") ? "1" : Field(name, "value");
			if(name.EndsWith(".x"))
				values[name.Substring(0, name.Length - 2) + ".y"] = "1";
			return Post(values);
		}

		/// <summary>Posts the form back as __doPostBack(target, argument) does.</summary>
		public string PostBack(string target, string argument)
		{
			Hashtable values = (Hashtable)Fields.Clone();
			values["__EVENTTARGET"] = target;
			values["__EVENTARGUMENT"] = argument;
			return Post(values);
		}

		/// <summary>The name of the first field whose name ends with the given id, or null.</summary>
		public string Name(string id)
		{
			// Server controls carry container prefixes such as dlFields$ctl02$, so matching on the
			// end of the name finds the full one. When several names match, the first in page
			// order wins.
			Match m = Regex.Match(Html, "name=\"([^\"]*" + Regex.Escape(id) + ")\"");
			return m.Success ? m.Groups[1].Value : null;
		}

		private string Field(string name, string attribute)
		{
			Match m = Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>");
			return Attribute(m.Value, attribute);
		}

		private static string Attribute(string tag, string name)
		{
			// Only double-quoted attributes preceded by whitespace are found. The name is not
			// escaped, and the value comes back HTML-decoded.
			Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
			return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
		}

		private string Post(Hashtable values)
		{
			// Only the first form on the page is posted. Its action is resolved against the
			// current Url.
			Match form = Regex.Match(Html, "<form[^>]*>", RegexOptions.IgnoreCase);
			StringBuilder body = new StringBuilder();
			foreach(DictionaryEntry entry in values)
			{
				// Null values are dropped. Removing a key from Fields therefore posts a checkbox
				// as unchecked.
				if(entry.Value == null)
					continue;
				body.Append(body.Length == 0 ? "" : "&").Append(WebUtility.UrlEncode((string)entry.Key)).Append('=').Append(WebUtility.UrlEncode((string)entry.Value));
			}
			return Send(new Uri(Url, Attribute(form.Value, "action")), body.ToString());
		}

		private string Send(Uri uri, string body)
		{
			// Each hop is a fresh request through the shared cookies. After ten redirects in a row
			// the loop gives up.
			for(int hop = 0; hop < 10; hop++)
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
				request.CookieContainer = cookies;
				request.AllowAutoRedirect = false;
				request.Timeout = 300000;
				if(body != null)
				{
					request.Method = "POST";
					request.ContentType = "application/x-www-form-urlencoded";
					byte[] bytes = Encoding.UTF8.GetBytes(body);
					using(Stream stream = request.GetRequestStream())
						stream.Write(bytes, 0, bytes.Length);
				}
				HttpWebResponse response;
				try
				{
					response = (HttpWebResponse)request.GetResponse();
				}
				catch(WebException e)
				{
					if(e.Response == null)
						throw;
					response = (HttpWebResponse)e.Response;
				}
				using(response)
				{
					if((int)response.StatusCode / 100 == 3)
					{
						// Location may be relative. Dropping the body makes the next hop a GET.
						uri = new Uri(uri, response.Headers["Location"]);
						body = null;
						continue;
					}
					Url = uri;
					using(StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
						Html = reader.ReadToEnd();
					if(response.StatusCode != HttpStatusCode.OK)
						Html = (int)response.StatusCode + " " + Html;
				}
				ReadForm();
				return Html;
			}
			throw new InvalidOperationException("too many redirects from " + uri);
		}

		private void ReadForm()
		{
			// Buttons are skipped so that only the clicked one is sent. An unchecked box or radio
			// is left out, as a browser would leave it out.
			Fields = new Hashtable();
			foreach(Match input in Regex.Matches(Html, "<input[^>]*>", RegexOptions.IgnoreCase))
			{
				string type = Attribute(input.Value, "type");
				string name = Attribute(input.Value, "name");
				type = type == null ? "text" : type.ToLower();
				if(name == null || Attribute(input.Value, "disabled") != null || type == "submit" || type == "image" || type == "button")
					continue;
				if((type == "checkbox" || type == "radio") && Attribute(input.Value, "checked") == null)
					continue;
				string value = Attribute(input.Value, "value");
				// A checked box without a value posts "on"; a text input without a value posts an
				// empty string.
				Fields[name] = value == null ? (type == "checkbox" || type == "radio" ? "on" : "") : value;
			}
			foreach(Match select in Regex.Matches(Html, "(<select[^>]*>)(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				string name = Attribute(select.Groups[1].Value, "name");
				if(name == null || Attribute(select.Groups[1].Value, "disabled") != null)
					continue;
				MatchCollection options = Regex.Matches(select.Groups[2].Value, "<option[^>]*>", RegexOptions.IgnoreCase);
				foreach(Match option in options)
				{
					// The first option is the default until an option marked selected is found. If
					// several are marked, the last one wins.
					if(Fields[name] == null || Attribute(option.Value, "selected") != null)
						Fields[name] = Attribute(option.Value, "value");
				}
			}
			// Textarea content is stored HTML-decoded.
			foreach(Match area in Regex.Matches(Html, "(<textarea[^>]*>)(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				// A browser drops the line break that follows the opening tag.
				Fields[Attribute(area.Groups[1].Value, "name")] = WebUtility.HtmlDecode(Regex.Replace(area.Groups[2].Value, "^\r?\n", ""));
			}
		}
	}
}
