/*
 * Drives a level to its game over and checks the banner it then fetches over HTTP from a local
 * AdServer. A good reply puts a PNG texture on the banner's material, and a tap opens the landing
 * page. A closed server, a reply that is not an ad, or a click answer that is not a web link
 * leaves nothing to show or open. Every test replaces the process-wide HttpClient.DefaultProxy,
 * and Dispose puts back the one saved when the test was built.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The banner asks the ad server through the http_proxy setting, pointed here at the stand-in.</summary>
public class BannerTests : GameTest
{
	/// <summary>
	/// Read when the test object is built, before any PointAt, so Dispose can restore it for the
	/// tests that follow.
	/// </summary>
	readonly IWebProxy proxy = HttpClient.DefaultProxy;

	/// <summary>
	/// Every HttpClient request then goes to the server's port on the loopback address, whatever
	/// host it names.
	/// </summary>
	void PointAt(AdServer server) => HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);

	/// <summary>A game over brings the banner; waits for it to load.</summary>
	UITexture GameOverBanner()
	{
		StartLevel();
		GameData.isGameOver = true;
		Run("wait 0.1");
		return Get<UITexture>("Banner");
	}

	[Fact]
	public void GameOverBringsTheServersBannerAndATapOpensItsLink()
	{
		using var server = new AdServer(0);
		PointAt(server);
		var texture = GameOverBanner();
		Assert.NotNull(texture);
		Assert.Same(Get<houseadnew>("Banner").tempmat, texture.material);
		// Bytes 1 to 3 of a PNG file spell "PNG" in ASCII, so this shows the served image reached
		// the texture.
		Assert.Equal("PNG", Encoding.ASCII.GetString(((Texture2D)texture.material.mainTexture).image, 1, 3));
		Run("click Banner", "wait 0.04");
		Assert.Contains("open url: http://ads.example/landing?ad=1", Printed);
	}

	[Theory]
	[InlineData(null)]
	[InlineData("no ad")]
	[InlineData("House ad-vg-market://details?id=1-vg-http://ads.example/banner.png")]
	[InlineData("House ad-vg-http://ads.example/click.php?ad=1-vg-banner.png")]
	public void AReplyThatIsNotAnAdLeavesNoBanner(string reply)
	{
		using var server = new AdServer(0, path => path == "/banner.png" ? AdServer.Answer(path) : Encoding.UTF8.GetBytes(reply ?? ""));
		// The null case closes the server before the game asks, so the request gets no answer.
		if (reply == null)
			server.Dispose();
		PointAt(server);
		Assert.Null(GameOverBanner());
		Run("click Banner", "wait 0.04");
		Assert.DoesNotContain("open url", Printed);
	}

	[Fact]
	public void AClickAnswerThatIsNotAWebLinkOpensNothing()
	{
		using var server = new AdServer(0, path => path.StartsWith("/click.php") ? Encoding.UTF8.GetBytes("market://details?id=1") : AdServer.Answer(path));
		PointAt(server);
		Assert.NotNull(GameOverBanner());
		Run("click Banner", "wait 0.04");
		Assert.Contains("click", Printed);
		Assert.DoesNotContain("open url", Printed);
	}

	public override void Dispose()
	{
		HttpClient.DefaultProxy = proxy;
		base.Dispose();
	}
}
