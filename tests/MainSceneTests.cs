/*
 * Runs the start, example and main scenes and checks the player's output, shown objects and saved
 * preferences. The version check reads the file named by VERSION_URL and depends on platform,
 * reachability and culture. Registration scans barcodes given as webcam images and posts to the
 * server named by REGISTRATION_URL, or its answer is passed straight to the scanner's CallBack.
 * Environment variables, Engine fields and PlayerPrefs are set before a scene loads so that its
 * first frame sees them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using IxvaLin.Core.Registration;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZXing;

public class MainSceneTests : PlayerTest
{
	[Fact]
	public void LaunchStartsAnalyticsAndReachesTheShelf()
	{
		Engine.LoadScene("start");
		Engine.Frame();

		Assert.Equal("main", Engine.currentScene);
		Assert.Contains("Umeng StartWithAppKeyAndChannelId android-app-key App Store", output.ToString());
		Assert.Contains("Umeng onResume android-app-key App Store", output.ToString());
		Assert.NotNull(Find("UmengManager"));
		Engine.Pause(false);
		// Resuming sends no pause message; only Pause(true) does.
		Assert.DoesNotContain("Umeng onPause", output.ToString());
		Engine.Pause(true);
		Assert.Contains("Umeng onPause", output.ToString());
	}

	[Fact]
	public void AnalyticsDemoSendsLevelStartAndFinish()
	{
		Engine.LoadScene("example");
		Command("gui StartLevel");
		Engine.Frame();
		Command("gui FinishLevel");
		Engine.Frame();

		Assert.Contains("Umeng StartWithAppKeyAndChannelId app key App Store", output.ToString());
		// Carriage returns are removed and a newline is required, so the level name must end right
		// there whatever line ending the output uses.
		Assert.Contains("Umeng StartLevel your level name\n", output.ToString().Replace("\r", ""));
		Assert.Contains("Umeng FinishLevel your level name", output.ToString());
	}

	string VersionFile(string version, int force, string platform = "android")
	{
		string path = Path.Combine(dataPath, "version.json");
		// Keys are prefixed by platform, for example "android version" and "android force update",
		// and the force flag is written as the string "0" or "1".
		File.WriteAllText(path, "{\"" + platform + " version\":\"" + version + "\",\"" + platform + " version url\":\"http://apps.example/paint.apk\",\"" + platform + " force update\":\"" + force + "\",\"" + platform + " version message\":\"new pages, new sounds\"}");
		return path;
	}

	[Fact]
	public void NewerVersionShowsTheUpdatePanelWithBothVersions()
	{
		Environment.SetEnvironmentVariable("VERSION_URL", "file://" + VersionFile("1.5", 0));
		Engine.LoadScene("main");
		Engine.Frame();

		Assert.NotNull(Find("VersionPanel"));
		// The running version is 1, so 1.5 counts as newer.
		Assert.Equal("当前版本:1", Find<Text>("CurrentVersion").text);
		Assert.Equal("最新版本:1.5", Find<Text>("NewVersion").text);
		Assert.Null(Find("ForceUpdateButton"));
		Command("click UpdateButton");
		Assert.Contains("OpenURL http://apps.example/paint.apk", output.ToString());
	}

	/// <summary>
	/// Rows in order: a newer forced version shows the forced panel; 1.0 against 1 shows none, so
	/// versions compare as numbers; a missing file or no network shows none; iOS reads its own
	/// keys; the editor shows none even for 2.0; 0.9 under de-DE shows none.
	/// </summary>
	[Theory]
	[InlineData("1.5", 1, true, true, true)]
	[InlineData("1.0", 1, true, false, false)]
	[InlineData(null, 0, true, false, false)]
	[InlineData("2.0", 0, false, false, false)]
	[InlineData("1.5", 1, true, true, true, RuntimePlatform.IPhonePlayer)]
	[InlineData("2.0", 0, true, false, false, RuntimePlatform.OSXEditor)]
	[InlineData("0.9", 0, true, false, false, RuntimePlatform.Android, "de-DE")]
	public void VersionCheckBranches(string version, int force, bool network, bool panel, bool forced, RuntimePlatform platform = RuntimePlatform.Android, string culture = "en-US")
	{
		// Only IPhonePlayer gets "ios" keys, so the editor row reads a file with android keys.
		Environment.SetEnvironmentVariable("VERSION_URL", "file://" + (version == null ? Path.Combine(dataPath, "none.json") : VersionFile(version, force, platform == RuntimePlatform.IPhonePlayer ? "ios" : "android")));
		// Language 1 selects the English texts checked below.
		PlayerPrefs.SetInt("AppLanguage", 1);
		Engine.reachability = network ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		Engine.platform = platform;
		CultureInfo before = CultureInfo.CurrentCulture;
		// In de-DE the decimal separator is a comma, so parsing "0.9" with the current culture
		// would give 9 and show the panel; the expected false proves the version is parsed without
		// the culture.
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		Engine.LoadScene("main");
		Engine.Frame();
		// The culture is restored right after the first frame so later tests do not inherit it.
		CultureInfo.CurrentCulture = before;

		Assert.Equal(panel, Find("VersionPanel") != null);
		Assert.Equal(forced, Find("ForceUpdateButton") != null);
		if (forced)
		{
			// A forced update replaces the normal update button.
			Assert.Null(Find("UpdateButton"));
			Assert.Equal("Current Version:1", Find<Text>("CurrentVersion").text);
		}
	}

	[Fact]
	public void LanguageSwitchChangesTheScreenAndIsRestored()
	{
		Engine.LoadScene("main");
		Engine.Frame();
		Command("click LanguageButton");

		Assert.Equal("logo_en", Find<Image>("Logo").sprite.name);
		Assert.Equal("My colouring books", Find<Text>("Title").text);
		Command("click Book1");
		Assert.NotNull(Find("RegistrationTipEN"));
		Assert.Null(Find("RegistrationTipCN"));

		Engine.LoadScene("main");
		// The logo and title stay English after reloading, so the language choice is restored on
		// load.
		Assert.Equal("logo_en", Find<Image>("Logo").sprite.name);
		Assert.Equal("My colouring books", Find<Text>("Title").text);
	}

	[Fact]
	public void ShelfOpensRegistrationOrTheRegisteredBook()
	{
		// Serial keys are numbered one below the book, so BookSerial2 marks Book3 as registered,
		// just as Book4 uses BookSerial3.
		PlayerPrefs.SetString("BookSerial2", "set by the test");
		Engine.LoadScene("main");
		Engine.Frame();

		Assert.Equal(Color.gray, Find<Image>("Book1").color);
		Assert.Equal(Color.white, Find<Image>("Book3").color);
		Command("click Book1");
		Assert.NotNull(Find("RegistrationPanel"));
		Command("click Book3");
		Engine.Frame();
		Assert.Equal("loading", Engine.currentScene);
		// The shelf goes through the loading scene for one frame before the book scene.
		Engine.Frame();
		Assert.Equal("book3", Engine.currentScene);
	}

	void OpenScanner(string book)
	{
		Engine.LoadScene("main");
		Engine.Frame();
		Command("click " + book);
		Command("click RegisterButton");
	}

	[Fact]
	public void QrCodeIsSentWithTheBookIsbnAndTheStandInRefusesIt()
	{
		// Binding port 0 lets the system pick a free port, which is read and released for the
		// local server.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = RegistrationServer.Start(port);
		Environment.SetEnvironmentVariable("REGISTRATION_URL", "http://127.0.0.1:" + port + "/");
		try
		{
			OpenScanner("Book2");
			Assert.Null(Find("Books"));
			Engine.webcamImage = Barcode(BarcodeFormat.QR_CODE, "KEY-0042");
			RunUntil(() => Find("FailureTip") != null);

			// The request carries the scanned code and Book2's ISBN and is logged to output.
			Assert.Contains("serial=KEY-0042&isbn=978-7-0000-0001-1", output.ToString());
			Assert.Null(Find("SuccessTip"));
			// After a failure no serial is stored for Book2.
			Assert.False(PlayerPrefs.HasKey("BookSerial1"));
		}
		finally
		{
			server.Close();
		}
	}

	[Theory]
	[InlineData(RegistrationState.NewRegistration, "SuccessTip")]
	[InlineData(RegistrationState.ExistingRegistration, "SuccessTip")]
	[InlineData(RegistrationState.MaxRegistrationsReached, "FailureTip2")]
	[InlineData(RegistrationState.InvalidKey, "FailureTip")]
	[InlineData(RegistrationState.TokenAndKeyDontMatch, "FailureTip")]
	[InlineData(RegistrationState.CodeInvalid, "FailureTip")]
	public void RegistrationAnswersShowTheirTip(int state, string tip)
	{
		OpenScanner("Book4");
		QrcodeScan scan = UnityEngine.Object.FindObjectOfType<QrcodeScan>();
		// The answer goes straight to the scanner's CallBack, so no server is needed.
		scan.CallBack(RegistrationResult.Parse("{\"State\":\"" + state + "\",\"Total\":\"5\",\"Registered\":\"2\"}"));

		Assert.NotNull(Find(tip));
		Assert.Null(Find("RegisterTip"));
		bool success = tip == "SuccessTip";
		Assert.Equal(success, PlayerPrefs.HasKey("BookSerial3"));
		if (success)
		{
			// Registrations left is Total minus Registered: 5 - 2 = 3, in both languages.
			Assert.Equal("3", Find<Text>("RegistrationsLeftCN").text);
			Assert.Equal("3", Find<Text>("RegistrationsLeftEN").text);
			Assert.Equal("book4", Find<Image>("BookNum").sprite.name);
			Assert.Null(Find("RegistrationPanel"));
		}
		Command("click BackMainButton");
		// Only success turns the shelf's book from gray to white.
		Assert.Equal(success ? Color.white : Color.gray, Find<Image>("Book4").color);
	}

	[Fact]
	public void BarcodeThatIsNotQrOrAFailedRequestRescansAndNoNetworkReadsNothing()
	{
		// Registration points at a loopback port where the test starts no server, so any request
		// fails.
		Environment.SetEnvironmentVariable("REGISTRATION_URL", "http://127.0.0.1:9/");
		OpenScanner("Book1");
		Engine.reachability = NetworkReachability.NotReachable;
		Engine.webcamImage = Barcode(BarcodeFormat.QR_CODE, "KEY-0001");
		Run(0.2f);
		// Without a network the error shows and the code is never read, so it does not reach the
		// log.
		Assert.NotNull(Find("NetError"));
		Assert.DoesNotContain("KEY-0001", output.ToString());

		Engine.reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Engine.webcamImage = Barcode(BarcodeFormat.CODE_128, "97812345");
		Run(0.2f);
		Assert.Null(Find("NetError"));
		// A non-QR code is only logged and does not start registration.
		Assert.Contains("[Log] 97812345", output.ToString());
		Assert.Null(Find("RegisterTip"));

		Engine.webcamImage = Path.Combine(dataPath, "QR_CODE.png");
		Engine.Frame();
		Assert.NotNull(Find("RegisterTip"));
		// After a failed request the tip goes away, and the next frame scans the same image again
		// and shows it again.
		RunUntil(() => Find("RegisterTip") == null);
		Engine.Frame();
		Assert.NotNull(Find("RegisterTip"));
	}

	[Fact]
	public void ConsoleShowsLogLinesByTypeAndClears()
	{
		Engine.LoadScene("main");
		Debug.Log("plain");
		Debug.LogWarning("careful");
		Debug.LogError("broken");

		string text = Find<Text>("ConsoleText").text;
		// Each log type gets its own colour tag: white for Log, yellow for LogWarning and red for
		// LogError.
		Assert.Contains("<color=#FFFFFFFF>plain", text);
		Assert.Contains("<color=#F0FF00FF>careful", text);
		Assert.Contains("<color=#FF0000FF>broken", text);
		Command("click ClearConsoleButton");
		Assert.Equal("", Find<Text>("ConsoleText").text);
	}
}
