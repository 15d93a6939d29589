using System;
using System.Text.RegularExpressions;
using System.Text;

namespace MapTestApp
{
	/// <summary>
	/// Class XMLEncoder.
	/// </summary>
	public class XmlEncoder
	{
		/// <summary>
		/// IgnorePatternWhitespace drops the spaces, so the pattern is one of \x00 to \x1F but
		/// tab, line feed and carriage return, or \x7F.
		/// </summary>
		internal const string PatternInvalidXml = @"[\x00-\x08\x0B\x0C\x0E-\x1F] | \x7F "; 
		internal const string PatternHangingAmpInG3 = @"(&(amp;|apos;|quot;|lt;|gt;))|(&)";

		private string rawInput = "";
		private string encodedInput = "";
		private string decodedInput = "";

		/// <summary>
		/// Static method.
		/// Encode an input string for XML.
		/// </summary>
		public static string EncodeString(string input)
		{
			XmlEncoder thisEncoder = new XmlEncoder(input);
			return thisEncoder.EncodedString;
		}
	
		/// <summary>
		/// Static method.
		/// Encode an input StringBuilder for XML.
		/// Reference the encoded input with the StringBuilder variable after calling
		/// this method, e.g., sb.ToString().
		/// </summary>
		public static void EncodeString(System.Text.StringBuilder sb)
		{
			// The builder's contents are replaced in place with the encoded text.
			XmlEncoder thisEncoder = new XmlEncoder(sb.ToString());
			sb.Remove(0,sb.Length);
			sb.Append(thisEncoder.EncodedString);
		}

		/// <summary>
		/// Static.
		/// Decode an input string for XML.
		/// </summary>
		public static string DecodeString(string input)
		{
			XmlEncoder thisEncoder = new XmlEncoder(input);
			return thisEncoder.DecodedString;
		}

		/// <summary>
		/// Static method.
		/// Decode an input StringBuilder for XML.
		/// Reference the decoded input with the StringBuilder variable after calling
		/// this method, e.g., sb.ToString().
		/// </summary>
		public static void DecodeString(System.Text.StringBuilder sb)
		{
			XmlEncoder thisEncoder = new XmlEncoder(sb.ToString());
			sb.Remove(0,sb.Length);
			sb.Append(thisEncoder.DecodedString);
		}

		/// <summary>
		/// This property gets the encoded string.
		/// </summary>
		public string EncodedString
		{
			get 
			{
				// Empty input always gives "". A result is computed on first access and cached,
				// but an empty result is recomputed each time.
				if (rawInput.Length>0)
				{
					if (encodedInput.Length==0)
					{
						EncodeInput();
					}
					return encodedInput;
				}
				else
				{
					return "";
				}
			}
		}

		/// <summary>
		/// This property gets the decoded string.
		/// </summary>
		public string DecodedString
		{
			get 
			{
				if (rawInput.Length>0)
				{
					if (decodedInput.Length==0)
					{
						DecodeInput();
					}
					return decodedInput;
				}
				else
				{
					return "";
				}
			}
		}

		/// <summary>
		/// This property gets and sets the raw string.
		/// </summary>
		public string RawString
		{
			get {return rawInput;}
			set
			{
				rawInput = value;
				// Changing the raw text clears both caches so stale results are not returned.
				encodedInput = "";
				decodedInput = "";
			}
		}

		/// <summary>
		/// Constructor.
		/// Takes in a string argument.
		/// </summary>
		public XmlEncoder(string input)
		{
			this.RawString = input;
		}

		/// <summary>
		/// Method that is called as needed to assign encodedInput.
		/// </summary>

		// Remove characters that are not valid in XML
		// Control characters: \x00 - \x1F, but tab, line feed and carriage return
		// Plus DEL: \x7F
		private void EncodeInput()
		{
			//regex to check for invalid xml
			Regex invalidXmlRegex = new Regex(PatternInvalidXml, RegexOptions.IgnorePatternWhitespace); 
			// Invalid characters are removed first, then & is escaped. Entities produced by that
			// step are not re-escaped.
			String temp;

			//remove invalid characters
			temp = invalidXmlRegex.Replace(rawInput,"");
			//encode ampersand
			temp = temp.Replace("&", "&amp;");
			//remove disallowed ampersand from previous step only. Not really a problem
			//as XML won't allow this in anyway. Doing this for sake of clarity as well
			temp = temp.Replace("&amp;amp;", "&amp;");

			//encode apostrophe/single quote
			temp = temp.Replace("'", "&apos;");
			//encode double quote
			temp = temp.Replace("\"", "&quot;");
			//set encodedinput
			encodedInput = temp;
		}

		/// <summary>
		/// Method that is called as needed to assign decodedInput.
		/// </summary>
		private void DecodeInput()
		{
			string temp;
			//restore single quote
			temp = rawInput.Replace("&apos;","'");
			//restore double quote
			temp = temp.Replace("&quot;","\"");
			//restore ampersand last, so an entity it uncovers is not decoded again
			temp = temp.Replace("&amp;","&");
			// This runs after "&amp;" has already been turned into "&". A double-encoded
			// "&amp;amp;" therefore becomes "&amp;" at this point.
			temp = temp.Replace("&amp;amp;","&");

			decodedInput = temp;
		}
	}
}
