/*
 * Turns web pages into article text or Markdown, using SmartReader to extract the main content and
 * ReverseMarkdown to convert it. The text readers return null when SmartReader judges the page
 * unreadable.
 */
using System;
using System.IO;
using System.Text;
using ReverseMarkdown;
using SmartReader;

namespace QuaraNo.Common.Readability;

public class ReadabilityHelper {
	public static string HtmlToMarkdown(string html) {
		Config reverseMarkdownConfig = new Config {
			UnknownTags = Config.UnknownTagsOption.Bypass,
			GithubFlavored = true,
			RemoveComments = true,
			SmartHrefHandling = true,
			TableWithoutHeaderRowHandling = Config.TableWithoutHeaderRowHandlingOption.Default
		};

		Converter con = new Converter(reverseMarkdownConfig);
		return con.Convert(html);
	}

	public static string ReadMarkdown(Uri uri) {
		Article article = Reader.ParseArticle(uri.ToString());
		return HtmlToMarkdown(article.Content);
	}

	public static string ReadText(Uri uri) {
		return ReadText(uri, false);
	}

	public static string ReadText(Uri uri, bool sanitize) {
		Article article = Reader.ParseArticle(uri.ToString());
		if (!article.IsReadable)
			return null;
		return article.TextContent;
	}

	public static string ReadText(Uri uri, string html) {
		MemoryStream memoryStream = new MemoryStream();
		byte[] data = Encoding.UTF8.GetBytes(html);
		memoryStream.Write(data, 0, data.Length);
		// Rewinding is required, because after the write the position sits at the end and the
		// parser would read no content.
		memoryStream.Position = 0;

		Article article = Reader.ParseArticle(uri.ToString(), memoryStream);
		if (!article.IsReadable)
			return null;
		return article.TextContent;
	}
}
