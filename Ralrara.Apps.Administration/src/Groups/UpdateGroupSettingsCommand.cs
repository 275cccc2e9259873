/*
 * Updates one group's Groups Settings by sending an Atom XML entry with HTTP PUT, using the
 * context's access token and ApiKey. Settings come from the key=value arguments after the group
 * id, and each becomes one apps: element. A failed response is parsed for its internalReason. Only
 * a "Serving Limit Exceeded" reason is retried, with growing waits. Any other failure writes the
 * reason as an error and returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;
using Ralrara.Apps.Administration.Commands;
using Ralrara.Apps.Administration.Util;

namespace Ralrara.Apps.Administration.Groups
{
	/// <summary>
	/// Google Groups for Business グループの設定を更新するコマンドです。
	/// <para>https://developers.google.com/google-apps/groups-settings/developer-guide</para>
	/// <para>GASC "update-group-settings"</para>
	/// </summary>
	public class UpdateGroupSettingsCommand : GoogleApiCommand
	{
		public override string GetApiScope()
		{
			return "https://www.googleapis.com/auth/apps.groups.settings";
		}

		public override string GetHelpMessage()
		{
			return "Google Groups for Business グループの設定を更新します。";
		}

		public override string GetUsage()
		{
			return "<group-id> <setting-key1>=<setting-value1> [<setting-key2>=<setting-value2> ...]";
		}

		protected override bool Execute(string[] args, IAdministrationContext context)
		{
			if (args.Length < 2) {
				context.ErrorLine("コマンドの構文が間違っています。");
				return false;
			}

			string groupKey = ResolveEmail(args[0]);
			string entry = CreateGroupsSettingsEntry(DirectoryUtils.ParseArgs(args, 1, true));
			context.DebugLine(entry);

			Uri uri = CreateFeedUri(groupKey, context.ApiKey);
			int retryCount = 0;
			// Each attempt creates a new HttpWebRequest and writes the body again, because a
			// request object can be sent only once.
			while (true) {
				HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
				request.Headers.Add(HttpRequestHeader.Authorization, string.Format("Bearer {0}", context.AccessToken));
				request.ContentType = "application/atom+xml";
				request.Method = "PUT";
				using (TextWriter writer = new StreamWriter(request.GetRequestStream())) {
					writer.Write(entry);
				}
				try {
					var response = request.GetResponse();
					context.DebugLine(GetResponseBody(response as HttpWebResponse));
					break;				
				} catch (WebException exception) {
					// With no response (a timeout or a failed connection) the failure itself is
					// reported.
					if (exception.Response == null) {
						context.ErrorLine(exception.Message);
						return false;
					}
					string responseBody = GetResponseBody(exception.Response as HttpWebResponse);
					string reason = ParseInternalReason(responseBody);
					// retryCount is compared before it is incremented, so failures at counts 0 to
					// 9 are retried and the eleventh failure gives up: at most 11 attempts.
					if ((retryCount++ > 9) || (reason == null) || !reason.Contains("Serving Limit Exceeded")) {
						context.DebugLine(responseBody);
						context.ErrorLine(reason);
						return false;
					}
					// The wait is the square of the new count in seconds, 1, 4, 9 up to 100, which
					// adds up to 385 seconds over the ten retries.
					Thread.Sleep(retryCount * retryCount * 1000);
					context.DebugLine("retry {0}...", retryCount);
				}
			}

			return true;
		}

		private Uri CreateFeedUri(string id, string apiKey)
		{
			// alt=atom asks for the Atom format that the body uses, and key carries the context's
			// API key.
			return new Uri(string.Format("https://www.googleapis.com/groups/v1/groups/{0}?alt=atom&key={1}", ResolveEmail(id), apiKey));
		}

		/// <summary>
		/// A setting k=v becomes the line "&lt;apps:k&gt;v&lt;/apps:k&gt;" inside the entry
		/// element, with elements in the dictionary's enumeration order.
		/// </summary>
		private static string CreateGroupsSettingsEntry(IDictionary<string, string> settings)
		{
			var builder = new StringBuilder();
			builder.AppendLine("<entry xmlns=\"http://www.w3.org/2005/Atom\" xmlns:apps=\"http://schemas.google.com/apps/2006\" xmlns:gd=\"http://schemas.google.com/g/2005\">");
			foreach(KeyValuePair<string, string> setting in settings) {
				// Values are escaped, so a value may contain "<" or "&"; keys are written as they are.
				builder.AppendLine(string.Format("  <apps:{0}>{1}</apps:{2}>", setting.Key, SecurityElement.Escape(setting.Value), setting.Key));
			}
			return builder.AppendLine("</entry>").ToString();
		}

		private static string GetResponseBody(HttpWebResponse response)
		{
			using (TextReader reader = new StreamReader(response.GetResponseStream())) {
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// Returns the text of the first internalReason element anywhere in the body, or null when
		/// the body is empty, isn't XML or has none; a null makes the caller stop retrying.
		/// </summary>
		private static string ParseInternalReason(string response)
		{
			if (string.IsNullOrEmpty(response)) {
				return null;
			}
			try {
				XmlDocument document = new XmlDocument();
				// With no resolver, LoadXml does not fetch any external DTD or entity named in the
				// response.
				document.XmlResolver = null;
				document.LoadXml(response);
				XmlNodeList nodeList = document.GetElementsByTagName("internalReason");
				if (nodeList.Count > 0) {
					return nodeList[0].InnerText;
				}
				return null;
			} catch (Exception) {
				return null;
			}
		}
	}
}
