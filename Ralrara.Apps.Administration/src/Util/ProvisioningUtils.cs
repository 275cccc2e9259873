/*
 * Helpers shared by the provisioning commands. They parse KEY=VALUE arguments, split comma lists,
 * and turn GData request failures into exceptions for the caller to throw.
 */
using System;
using System.Collections.Generic;
using System.Net;

using Google.GData.Client;
using Google.GData.Apps;


namespace Ralrara.Apps.Administration.Util
{
	public static class ProvisioningUtils
	{
		public static IDictionary<string, string> ParseArgs(string[] args, int startIndex)
		{
			return ParseArgs(args, startIndex, false);
		}

		/// <summary>
		/// The key is the text before the first =, trimmed and lowercased unless caseSensitive is
		/// set, and the value is trimmed. An argument ending in = takes the next argument as its
		/// value, so TITLE= Manager gives title=Manager. A bare argument maps to an empty string,
		/// and a repeated key keeps its last value.
		/// </summary>
		public static IDictionary<string, string> ParseArgs(string[] args, int startIndex, bool caseSensitive)
		{
			var dictionary = new Dictionary<string, string>();
			for (var index = startIndex; index < args.Length; index++)
			{
				var arg = args[index];
				var div = arg.IndexOf("=");
				if (div != -1)
				{
					if (div == arg.Length - 1 && index < args.GetUpperBound(0))
					{
						arg += args[++index];
					}

					var key = KeyName(arg.Substring(0, div), caseSensitive);
					var value = arg.Substring(div + 1).Trim();
					dictionary[key] = value;
				}
				else
				{
					dictionary[KeyName(arg, caseSensitive)] = string.Empty;
				}
			}
			return dictionary;
		}

		public static string[] Split(string source)
		{
			// Example: " a, ,b " gives [a, b]. A source with no text besides commas and spaces
			// gives an empty array.
			var chunks = source.Split(",".ToCharArray());
			var results = new List<string>();
			foreach (var s in chunks)
			{
				var e = s.Trim();
				if (e != string.Empty)
				{
					results.Add(e);
				}
			}
			return results.ToArray();
		}

		/// <summary>
		/// Returns the exception for the caller to throw. A 400 response becomes a
		/// ProvisioningException built from the parsed AppsException, or from the raw response text
		/// when none is parsed. Other failures go through ParseException, using the inner exception
		/// when there is one.
		/// </summary>
		public static Exception ThrowException(GDataRequestException e)
		{
			var response = e.Response as HttpWebResponse;
			if (response != null && response.StatusCode == HttpStatusCode.BadRequest)
			{
				var appsException = AppsException.ParseAppsException(e);
				if (appsException != null)
				{
					return new ProvisioningException(appsException);
				}
				return new ProvisioningException(e.ResponseString);
			}

			if (e.InnerException != null)
			{
            return ParseException(e.InnerException);
         }

			return ParseException(e);
		}

		/// <summary>
		/// A WebException that carries an HTTP response becomes a GoogleApiException with that
		/// response's status code and description. Anything else is returned unchanged.
		/// </summary>
		private static Exception ParseException(Exception e)
		{
			var ex = e as WebException;
			if (ex == null)
			{
				return e;
			}

			var response = ex.Response as HttpWebResponse;
			if (response == null)
			{
				return e;
			}

			return new GoogleApiException((int) response.StatusCode, response.StatusDescription);
		}

		private static string KeyName(string key, bool caseSensitive)
		{
			if (!caseSensitive)
			{
				return key.Trim().ToLower();
			}
			return key.Trim();
		}
	}
}
