/*
 * Argument helpers: a check for accepted hash function names, and a KEY=VALUE parser with the same
 * rules as ProvisioningUtils.ParseArgs.
 */
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Util
{
	class DirectoryUtils
	{
		/// <summary>
		/// The check ignores case, so sha-1 and md5 pass while SHA1 does not. An empty name is
		/// accepted.
		/// </summary>
		public static bool IsValidHashName(string hash)
		{
			hash = hash.ToUpper();
			if (hash.Length == 0)
			{
				return true;
			}

			if (hash == "MD5"
				|| hash == "SHA-1")
			{
				return true;
			}

			return false;
		}

		public static IDictionary<string, string> ParseArgs(string[] args)
		{
			return ParseArgs(args, 0);
		}

		public static IDictionary<string, string> ParseArgs(string[] args, int startIndex)
		{
			return ParseArgs(args, startIndex, false);
		}

		/// <summary>
		/// A KEY= argument followed by another argument takes that argument as its value. A bare
		/// argument maps to an empty string, and a repeated key keeps its last value.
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
