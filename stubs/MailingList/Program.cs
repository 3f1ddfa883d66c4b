// Stand-in for the mailing-list web service (MailChimp API 1.2) that src/MailChimp.cs calls: answers
// GET /1.2/?output=xml&method=listSubscribe&apikey=..&id=..&email_address=..&merge_vars[FNAME]=..
// on 127.0.0.1, keeps the subscribed addresses in memory and replies in the service's XML, which
// MailChimp.ScrubErrorCode reads: <MCAPI type="boolean">true</MCAPI> for a new address,
// <MCAPI type="array"><error ...>message</error><code ...>n</code></MCAPI> for an error.
// Port: first argument or MAILING_LIST_PORT (default 8089). The api key and list id it accepts are
// the form's (MAILING_LIST_API_KEY, MAILING_LIST_ID to change them). One log line per request.
using System;
using System.Collections.Generic;
using System.Net;
using System.Security;
using System.Text;

public static class Program
{
	const string ListName = "Kindergarten Newsletter";

	public static int Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("MAILING_LIST_PORT") ?? "8089";
		string apiKey = Environment.GetEnvironmentVariable("MAILING_LIST_API_KEY") ?? "YOUR_MAILCHIMP_API_KEY";
		string listId = Environment.GetEnvironmentVariable("MAILING_LIST_ID") ?? "YOUR_MAILCHIMP_LIST_ID";
		HashSet<string> subscribed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("mailing-list stand-in listening on http://127.0.0.1:" + port + "/ (list " + listId + ")");
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			HttpListenerResponse response = context.Response;
			if (context.Request.HttpMethod != "GET" || context.Request.Url.AbsolutePath.TrimEnd('/') != "/1.2")
			{
				Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " -> not found");
				response.StatusCode = 404;
				response.Close();
				continue;
			}
			Dictionary<string, string> q = ParseQuery(context.Request.Url.Query);
			string method = Get(q, "method"), email = Get(q, "email_address");
			string name = (Get(q, "merge_vars[FNAME]") + " " + Get(q, "merge_vars[LNAME]")).Trim();
			string outcome = "subscribed", error = null;
			int code = 0;
			if (method != "listSubscribe")
			{
				outcome = "unknown method"; code = -32601; error = "Method " + Xml(method) + " is not exported by this server";
			}
			else if (Get(q, "apikey") != apiKey)
			{
				outcome = "invalid api key"; code = 104; error = "Invalid MailChimp API Key: " + Xml(Get(q, "apikey"));
			}
			else if (Get(q, "id") != listId)
			{
				outcome = "invalid list id"; code = 200; error = "Invalid MailChimp List ID: " + Xml(Get(q, "id"));
			}
			else if (email.IndexOf('@') <= 0)
			{
				outcome = "invalid address"; code = 502; error = "Invalid Email Address: " + Xml(email);
			}
			else if (!subscribed.Add(email))
			{
				// As the service did: the message, then an escaped link after " &lt;" that the form cuts off.
				outcome = "already subscribed"; code = 214;
				error = Xml(email) + " is already subscribed to list " + ListName + ". &lt;a href=\"http://127.0.0.1:" + port
					+ "/update?id=" + Xml(listId) + "\"&gt;Click here to update your profile.&lt;/a&gt;";
			}
			Console.WriteLine(method + " " + email + (name.Length > 0 ? " (" + name + ")" : "") + " -> " + outcome);
			string reply = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + (error == null
				? "<MCAPI type=\"boolean\">true</MCAPI>\n"
				: "<MCAPI type=\"array\">\n<error type=\"string\">" + error + "</error>\n<code type=\"integer\">" + code + "</code>\n</MCAPI>\n");
			byte[] body = Encoding.UTF8.GetBytes(reply);
			response.ContentType = "text/xml; charset=utf-8";
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}
	}

	static string Xml(string text)
	{
		return SecurityElement.Escape(text);
	}

	// The query's name=value pairs, decoded as a form ("+" is a space), names kept as sent.
	static Dictionary<string, string> ParseQuery(string query)
	{
		Dictionary<string, string> q = new Dictionary<string, string>();
		foreach (string pair in query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split('=', 2);
			q[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
		}
		return q;
	}

	static string Get(Dictionary<string, string> q, string key)
	{
		string value;
		return q.TryGetValue(key, out value) ? value : "";
	}
}
