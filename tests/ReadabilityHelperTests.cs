/*
 * Tests ReadabilityHelper's HTML-to-Markdown conversion and its article extraction. Pages come
 * either from a local HttpListener that returns one fixed page or from HTML passed in directly.
 * The page puts a nav menu beside the article, so the tests can check that the menu text is
 * dropped.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace QuaraNo.Common.Readability.Tests;

public class ReadabilityHelperTests {
	/// <summary>
	/// Twelve repeated paragraphs give the article far more text than the nav, and the nav links
	/// hold every "menu" word the tests expect to be absent.
	/// </summary>
	static readonly string Article = "<html><body><nav><a href=\"/a\">Home menu</a> <a href=\"/b\">Shop menu</a></nav><article>"
		+ string.Concat(Enumerable.Repeat("<p>The moon pulls the <b>sea</b>, so the tide rises and falls twice a day along the coast.</p>", 12)) + "</article></body></html>";

	static HttpListener Serve(int port) {
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add($"http://127.0.0.1:{port}/");
		listener.Start();
		// Answers each request with the article, whatever its path, while the listener stays open.
		Task.Run(async () => {
			while (listener.IsListening) {
				HttpListenerContext context = await listener.GetContextAsync();
				byte[] body = Encoding.UTF8.GetBytes(Article);
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
		return listener;
	}

	[Fact]
	public void HtmlToMarkdownKeepsUnknownTagContentAndDropsComments() {
		Assert.Equal("Hi **there** kept", ReadabilityHelper.HtmlToMarkdown("<p>Hi <b>there</b> <custom>kept</custom><!-- gone --></p>").Trim());
	}

	[Fact]
	public void ReadMarkdownGivesTheArticleWithoutTheMenu() {
		using HttpListener listener = Serve(5101);
		string markdown = ReadabilityHelper.ReadMarkdown(new Uri("http://127.0.0.1:5101/"));
		Assert.Contains("The moon pulls the **sea**", markdown);
		Assert.DoesNotContain("menu", markdown);
	}

	[Fact]
	public void ReadTextGivesTheArticleWithoutTheMenu() {
		using HttpListener listener = Serve(5102);
		string text = ReadabilityHelper.ReadText(new Uri("http://127.0.0.1:5102/"));
		Assert.Contains("The moon pulls the sea", text);
		Assert.DoesNotContain("menu", text);
	}

	[Fact]
	public void ReadTextFromHtmlInHand() {
		// No listener is started here; the article HTML is supplied directly.
		string text = ReadabilityHelper.ReadText(new Uri("http://127.0.0.1/"), Article);
		Assert.Contains("The moon pulls the sea", text);
		Assert.DoesNotContain("menu", text);
	}

	[Fact]
	public void ReadTextGivesNullWithoutAReadableArticle() {
		// A lone short paragraph gives null, not empty text.
		Assert.Null(ReadabilityHelper.ReadText(new Uri("http://127.0.0.1/"), "<p>Hi</p>"));
	}
}
