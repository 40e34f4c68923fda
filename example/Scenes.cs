/*
 * Builds each scene in code and registers it with Engine under the name that scene loads ask for.
 * Builders create objects through small helpers that each add one component or asset, set the
 * public fields the app's components read, and wire every button by adding an onClick listener, so
 * what a button does is fixed here. Art, Picture, Sound and Mat give blank named assets, so names,
 * not contents, tell them apart. The book scenes share BuildBook, which also builds the model
 * prefab and, for the test scene, timed action lists put together through At, Show and Message.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// What the engine's scene files would hold: each scene is code that creates its objects and sets
/// the fields that their components read. Buttons are wired as the scenes' click events are.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Maps each scene name to its builder; "book1" to "book4" build pages named Page1 to Page4,
	/// and "scene" builds the test page.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("start", BuildStart);
		Engine.RegisterScene("main", BuildMain);
		Engine.RegisterScene("loading", BuildLoading);
		for (int i = 1; i <= 4; i++)
		{
			// A copy per pass is needed: C# shares one variable across the iterations of a for, so
			// lambdas capturing i would all build "Page5" once the loop has ended.
			int book = i;
			Engine.RegisterScene("book" + book, () => BuildBook("Page" + book, false));
		}
		Engine.RegisterScene("scene", () => BuildBook("TestPage", true));
		Engine.RegisterScene("album", BuildAlbum);
		Engine.RegisterScene("example", () => Obj("Example").AddComponent<Example>());
	}

	/// <summary>
	/// Creates a named object, parents it if given and deactivates it last when asked, so builders
	/// can keep panels hidden until other code shows them.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		if (!active) g.SetActive(false);
		return g;
	}

	/// <summary>
	/// The button's Image gets a sprite carrying the button's own name.
	/// </summary>
	static Button ButtonOn(string name, GameObject parent, UnityAction onClick, bool active = true)
	{
		GameObject g = Obj(name, parent, active);
		g.AddComponent<Image>().sprite = Art(name);
		Button button = g.AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	static Text Label(string name, GameObject parent, string text, bool active = true)
	{
		Text label = Obj(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>A blank placeholder for the art of the app.</summary>
	static Sprite Art(string name)
	{
		// A 1×1 texture used over its full rect, with the pivot in the centre.
		Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	static Texture2D Picture(string name)
	{
		Texture2D texture = new Texture2D(4, 4);
		texture.name = name;
		return texture;
	}

	static AudioSource Sound(string name, GameObject parent)
	{
		AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
		// A one-second mono clip: 44100 samples at 44100 Hz, not streamed.
		source.clip = AudioClip.Create(name, 44100, 1, 44100, false);
		return source;
	}

	static Material Mat(string name)
	{
		// Built on the Unlit/Texture shader and named after what uses it.
		Material material = new Material(Shader.Find("Unlit/Texture"));
		material.name = name;
		return material;
	}

	static void BuildStart()
	{
		UmengAnalytics analytics = Obj("UmengAnalytics").AddComponent<UmengAnalytics>();
		analytics.umengAndroidAppKey = "android-app-key";
		analytics.umengIOSAppKey = "ios-app-key";
		analytics.setLogEnabled = true;
		Obj("UmengManager").AddComponent<UmengManager>();
	}

	static void BuildMain()
	{
		GameObject canvas = Obj("Canvas");
		GameObject background = Obj("Background", canvas);
		background.AddComponent<Image>().sprite = Art("background");
		GameObject logo = Obj("Logo", canvas);
		Image logoImage = logo.AddComponent<Image>();
		Text title = Label("Title", canvas, "");

		PaintAppManager shelf = Obj("BookShelf").AddComponent<PaintAppManager>();
		QrcodeScan scan = Obj("QrcodeScan").AddComponent<QrcodeScan>();

		GameObject books = Obj("Books", canvas);
		for (int i = 0; i < 4; i++)
		{
			int book = i;
			// Indices run 0 to 3 while names run Book1 to Book4; the Image stored is the one
			// ButtonOn added.
			shelf.Books[i] = ButtonOn("Book" + (i + 1), books, () => shelf.OnClickBook(book)).GetComponent<Image>();
			// One ISBN-shaped string per slot: for i = 2 it is "978-7-0000-0002-2".
			shelf.BookISBN[i] = "978-7-0000-000" + i + "-" + i;
		}

		LanguageManager language = Obj("LanguageManager").AddComponent<LanguageManager>();
		GameObject buttons = Obj("Buttons", canvas);
		ButtonOn("TestSceneButton", buttons, shelf.OnClickLoadTestScene);
		ButtonOn("LanguageButton", buttons, language.ChangeLanguage);

		// Both panels start inactive; RegistrationPanel holds the register and close buttons and
		// the two language tips, ScanPanel the camera view and the result labels.
		GameObject registration = Obj("RegistrationPanel", canvas, false);
		GameObject scanPanel = Obj("ScanPanel", canvas, false);
		// Hides the background, books, buttons and logo first, then hands over to
		// OnClickRegistration.
		ButtonOn("RegisterButton", registration, () =>
		{
			background.SetActive(false);
			books.SetActive(false);
			buttons.SetActive(false);
			logo.SetActive(false);
			shelf.OnClickRegistration();
		});
		// Closing only deactivates the panel.
		ButtonOn("CloseRegistrationButton", registration, () => registration.SetActive(false));
		GameObject tipCn = Obj("RegistrationTipCN", registration);
		tipCn.AddComponent<Image>().sprite = Art("registration_tip_cn");
		GameObject tipEn = Obj("RegistrationTipEN", registration);
		tipEn.AddComponent<Image>().sprite = Art("registration_tip_en");
		// registrationPlane is the entry panel, registratingObject the scan panel.
		shelf.registrationPlane = registration;
		shelf.registratingObject = scanPanel;

		GameObject webCamera = Obj("WebCamera", scanPanel);
		webCamera.AddComponent<RectTransform>();
		scan.WebCameraImage = webCamera.AddComponent<RawImage>();
		// The scanner gets the same background, logo, books and buttons that the register button
		// hides, plus both panels.
		scan.UI_Background = background;
		scan.UI_Logo = logo;
		scan.UI_Books = books;
		scan.UI_Button = buttons;
		scan.YanzhenGameObject = registration;
		scan.scanPlaneObject = scanPanel;
		// All result labels start inactive; SuccessTip's children hold the book image picked from
		// BookNumSprites and the count text in each language.
		scan.NetErrotGameObject = Label("NetError", scanPanel, "No network", false).gameObject;
		scan.RegisterTipGameObject = Label("RegisterTip", scanPanel, "Registering...", false).gameObject;
		scan.FailureTipGameObject = Label("FailureTip", scanPanel, "Invalid serial key", false).gameObject;
		scan.FailureTipGameObject2 = Label("FailureTip2", scanPanel, "This serial key is used up", false).gameObject;
		GameObject success = Obj("SuccessTip", scanPanel, false);
		scan.SuccessTipGameObject = success;
		scan.BookNumImage = Obj("BookNum", success).AddComponent<Image>();
		// Four sprites, book1 to book4, one per book.
		scan.BookNumSprites = new[] { Art("book1"), Art("book2"), Art("book3"), Art("book4") };
		scan.scuccessNum_CN = Label("RegistrationsLeftCN", success, "");
		scan.scuccessNum_EN = Label("RegistrationsLeftEN", success, "");
		ButtonOn("CloseScanButton", scanPanel, scan.CloseScanQrCode);
		ButtonOn("BackMainButton", scanPanel, scan.CloseScanQrCodeBackMain);

		// Each entry pairs one UI element with its Chinese and English form: the logo sprite, the
		// title text, and which registration tip is active.
		language.LanguageObjects = new List<LanguageManager.LanguageUI>
		{
			new LanguageManager.LanguageUI { uiobject = logoImage, CnSprite = Art("logo_cn"), EnSprite = Art("logo_en") }
		};
		language.languageTexts = new List<LanguageManager.LanguageUIText>
		{
			new LanguageManager.LanguageUIText { uiobject = title, CnText = "我的涂色书", EnText = "My colouring books" }
		};
		language.LanguageObjectActives = new List<LanguageManager.LanguageUIActive>
		{
			new LanguageManager.LanguageUIActive { CnObject = tipCn, EnObject = tipEn }
		};

		GameObject versionObject = Obj("VersionUpdate");
		VersionUpdateUI versionUi = versionObject.AddComponent<VersionUpdateUI>();
		VersionUpdate version = versionObject.AddComponent<VersionUpdate>();
		// VERSION_URL replaces the check address only when set and non-empty; otherwise
		// VersionUpdate keeps its own value.
		string versionUrl = Environment.GetEnvironmentVariable("VERSION_URL");
		if (!string.IsNullOrEmpty(versionUrl)) version.versionCheckURL = versionUrl;
		// The version panel starts active with only the checking label showing; the error label
		// and the Update group start hidden.
		versionUi.uiRoot = Obj("VersionPanel", canvas);
		versionUi.versionCheck = Label("VersionCheck", versionUi.uiRoot, "Checking for updates...").gameObject;
		versionUi.netError = Label("VersionNetError", versionUi.uiRoot, "Cannot reach the update server", false).gameObject;
		versionUi.updateOjbect = Obj("Update", versionUi.uiRoot, false);
		versionUi.UpdateText = Label("CurrentVersion", versionUi.updateOjbect, "");
		versionUi.UpdateText2 = Label("NewVersion", versionUi.updateOjbect, "");
		versionUi.forceUpdateText = Label("ForceUpdateText", versionUi.updateOjbect, "This version must be updated").gameObject;
		// Both update buttons call OnClickUpdateVersion; they differ only in the field each is
		// stored in.
		versionUi.updateButton = ButtonOn("UpdateButton", versionUi.updateOjbect, versionUi.OnClickUpdateVersion).gameObject;
		versionUi.updateForceButton = ButtonOn("ForceUpdateButton", versionUi.updateOjbect, versionUi.OnClickUpdateVersion).gameObject;
		ButtonOn("LaterButton", versionUi.updateOjbect, versionUi.OnStartApp);
		ButtonOn("QuitButton", versionUi.updateOjbect, versionUi.OnClickQuitApplication);

		AudioManager audio = Obj("AudioManager").AddComponent<AudioManager>();
		// Three sources, each a child of AudioManager with its own clip.
		audio.cameraAudio = Sound("CameraAudio", audio.gameObject);
		audio.bookAudio = Sound("BookAudio", audio.gameObject);
		audio.buttonAudio = Sound("ButtonAudio", audio.gameObject);

		IxvaLin.Core.Console console = Obj("Console", canvas).AddComponent<IxvaLin.Core.Console>();
		// _text is non-public, so it is set by reflection; if the field is renamed, GetField gives
		// null and SetValue throws a NullReferenceException while the scene builds.
		typeof(IxvaLin.Core.Console).GetField("_text", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(console, Label("ConsoleText", console.gameObject, ""));
		ButtonOn("ClearConsoleButton", console.gameObject, console.Clear);
	}

	static void BuildLoading()
	{
		LoadScene loading = Obj("Loading").AddComponent<LoadScene>();
		loading.LoadSlider = Obj("LoadingSlider", loading.gameObject).AddComponent<Slider>();
	}

	/// <summary>A book's AR scene: the AR camera over one printed page, the capture, the UI and the model prefab.</summary>
	static void BuildBook(string pageName, bool isTestScene)
	{
		// ARCamera sits 500 units up, turned 90° about X so its forward (0,0,1) points straight
		// down (0,-1,0) toward the origin.
		GameObject arCamera = Obj("ARCamera");
		arCamera.AddComponent<VuforiaBehaviour>();
		GameObject cameraObject = Obj("Camera", arCamera);
		cameraObject.AddComponent<Camera>();
		Obj("BackgroundPlane", cameraObject).AddComponent<BackgroundPlaneBehaviour>();
		arCamera.transform.position = new Vector3(0, 500, 0);
		arCamera.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);

		GameObject managerObject = Obj("TargetManager");
		PaintImageTargetManager manager = managerObject.AddComponent<PaintImageTargetManager>();
		PaintImageTargetPositionManager positions = managerObject.AddComponent<PaintImageTargetPositionManager>();
		managerObject.AddComponent<PaintTouch>();
		positions.overlayObject = Obj("Overlay", arCamera);
		// As a child of the camera, 300 along its forward puts the overlay at world (0,200,0),
		// between camera and page.
		positions.overlayObject.transform.localPosition = new Vector3(0, 0, 300);

		PaintScreenTexture screenTexture = Obj("ScreenTexture").AddComponent<PaintScreenTexture>();
		// Two named 4×4 textures, one for the frame when the page is found and one for when it is
		// not.
		screenTexture.FindTexture2D = Picture("frame_found");
		screenTexture.UnFindTexture2D = Picture("frame_unfound");
		screenTexture._inMaterial = Mat("ScreenTexture");
		screenTexture._targetMaterial = Mat("ImageTarget");

		GameObject ui = Obj("UI");
		GameObject screenShotObject = Obj("ScreenShot");
		// The album sits on the screenshot object and does not open on its own; AlbumButton calls
		// its scene load.
		AppScreenShot screenShot = screenShotObject.AddComponent<AppScreenShot>();
		screenShot.uiroot = ui;
		screenShot.album = screenShotObject.AddComponent<PaintAlbum>();
		screenShot.album.isAutoOpen = false;

		PaintUIManager uiManager = Obj("UIManager").AddComponent<PaintUIManager>();
		// true only for the "scene" scene.
		uiManager.isTestScene = isTestScene;
		uiManager.sound_cn = Art("sound_cn");
		uiManager.sound_en = Art("sound_en");
		uiManager.ScanBackgournd = Label("ScanBackground", ui, "Frame the page").gameObject;
		uiManager.ScanWaringTip = Label("ScanWarningTip", ui, "Move back to fit the page in the frame", false).gameObject;
		uiManager.ScanDoneTip = Label("ScanDoneTip", ui, "Hold still...", false).gameObject;
		// The close button starts inactive; the other UI buttons start active.
		uiManager.CloseImageTargetButton = ButtonOn("CloseImageTargetButton", ui, manager.CloseImageTarget, false).gameObject;
		uiManager.changeAudioButton = ButtonOn("ChangeAudioButton", ui, manager.OnChangeSound).gameObject;
		uiManager.openAudioButton = ButtonOn("OpenAudioButton", ui, uiManager.OnClick_OpenAudioButton).gameObject;
		uiManager.openAudioButton.AddComponent<Animator>();
		ButtonOn("BackButton", ui, manager.OnBackMain);
		ButtonOn("HelpButton", ui, manager.OnGoURL);
		ButtonOn("ScreenShotButton", ui, screenShot.OnScreenShot);
		ButtonOn("AlbumButton", ui, screenShot.album.OnLoadAlbumScene);

		// The music source sits on the same object as AudioPlayer, set to play its clip from the
		// start and loop.
		AudioPlayer music = Obj("Music").AddComponent<AudioPlayer>();
		music.gameObject.AddComponent<AudioSource>();
		music.audioClip = AudioClip.Create("music", 44100, 1, 44100, false);
		music.autoPlay = true;
		music.isLoop = true;

		// Named as Player's track command expects: "track Page2 ..." finds it in book2, "track
		// TestPage ..." in the test scene.
		GameObject page = Obj(pageName);
		page.AddComponent<TrackableBehaviour>();
		page.AddComponent<PaintTrackableEventHandler>();
		// Each page gets a fresh model tree from Model().
		page.AddComponent<PaintImageTarget>().targetPrefabs = Model();
		Obj("root", page);

		// Test exists in every book scene but gets content only when isTestScene is true.
		uiManager.TestGameObject = Obj("Test");
		if (isTestScene) TestActions(uiManager.TestGameObject);
	}

	/// <summary>The model prefab: a painted body with narration, its action list, animation and a 3D button.</summary>
	static GameObject Model()
	{
		// The tree under this root becomes PaintImageTarget's targetPrefabs; its Body carries the
		// mesh, material and the Dance clip.
		GameObject model = Engine.Prefab("Model");
		GameObject body = Obj("Body", model);
		body.AddComponent<MeshFilter>();
		body.AddComponent<MeshRenderer>().material = Mat("Body");
		AnimationClip dance = new AnimationClip { name = "Dance", length = 2 };
		body.AddComponent<Animation>().AddClip(dance, dance.name);

		PaintObject paint = model.AddComponent<PaintObject>();
		paint._cnSound = Sound("VoiceCN", model);
		paint._enSound = Sound("VoiceEN", model);
		// Paint goes to material slot 0 of Body's renderer.
		paint.paintObjects = new List<PaintObject.PaintMaterial> { new PaintObject.PaintMaterial { paintObject = body, materialIndex = 0 } };

		eModelAnimation animation = model.AddComponent<eModelAnimation>();
		animation.animationObject = body;
		animation.animationClip = new[] { dance };

		GameObject effect = Obj("Effect", model);
		effect.AddComponent<AudioSource>();
		eAudioPlayer effectPlayer = effect.AddComponent<eAudioPlayer>();
		effectPlayer.audioClip = AudioClip.Create("effect", 44100, 1, 44100, false);

		eTargetPlayer player = model.AddComponent<eTargetPlayer>();
		// Intro, length 5: at 0 Body's renderer is turned on; at 1 PaintObject is sent PlaySound
		// and the animation Play with the int 0, the index of Dance in animationClip.
		ACTIONDATA.ActionList intro = new ACTIONDATA.ActionList { length = 5 };
		intro.action.Add(At(0, Show(body, ACTIONDATA.EnabledMod.Renderer_ON)));
		// null skips the ObjectEnabled entry, leaving only the two messages.
		intro.action.Add(At(1, null, Message(model, paint, "PlaySound"), Message(model, animation, "Play", 0)));
		player.actionList.Add(intro);

		GameObject button = Obj("Button3D", body);
		// Local to Body: 100 across, 20 up, scaled 40 on each axis.
		button.transform.localPosition = new Vector3(100, 20, 0);
		button.transform.localScale = new Vector3(40, 40, 40);
		button.AddComponent<Collider>();
		button.AddComponent<MeshRenderer>().material = Mat("Button3D");
		eButton eButton = button.AddComponent<eButton>();
		eButton.webUrl = "http://www.paintguide.example/content/paintar/html/model.html";
		// eButton's message list holds one entry: Play to the effect's eAudioPlayer.
		eButton.monoScript.Add(Message(effect, effectPlayer, "Play"));
		return model;
	}

	/// <summary>The test scene's eTargetPlayer, whose lists TestTargePlayer's buttons play.</summary>
	static void TestActions(GameObject test)
	{
		// Cube starts visible with a collider, Sphere starts inactive, and Spawn, 50 units to the
		// side, is where the custom list's copies go.
		GameObject cube = Obj("Cube", test);
		cube.AddComponent<MeshRenderer>().material = Mat("Cube");
		cube.AddComponent<Collider>();
		GameObject sphere = Obj("Sphere", test, false);
		sphere.AddComponent<MeshRenderer>().material = Mat("Sphere");
		GameObject spawn = Obj("Spawn", test);
		spawn.transform.localPosition = new Vector3(50, 0, 0);
		AudioSource sound = Sound("Sound", test);
		eAudioPlayer soundPlayer = sound.gameObject.AddComponent<eAudioPlayer>();

		eTargetPlayer player = test.AddComponent<eTargetPlayer>();
		test.AddComponent<TestTargePlayer>().targer = player;

		// List 0, length 3, default play mode: the cube's renderer goes on at 0.5 and off at 2,
		// together with SetLoop true on the sound.
		ACTIONDATA.ActionList once = new ACTIONDATA.ActionList { length = 3 };
		once.action.Add(At(0.5f, Show(cube, ACTIONDATA.EnabledMod.Renderer_ON)));
		once.action.Add(At(2, Show(cube, ACTIONDATA.EnabledMod.Renderer_OFF), Message(sound.gameObject, soundPlayer, "SetLoop", true)));
		player.actionList.Add(once);

		// List 1 loops over length 2, enabling Sphere at 0 and disabling it at 1, so it is on for
		// the first half of each pass.
		ACTIONDATA.ActionList loop = new ACTIONDATA.ActionList { length = 2, playMode = ACTIONDATA.PlayMode.Loop };
		loop.action.Add(At(0, Show(sphere, ACTIONDATA.EnabledMod.Enabled_ON)));
		loop.action.Add(At(1, Show(sphere, ACTIONDATA.EnabledMod.Enabled_OFF)));
		player.actionList.Add(loop);

		// List 2 uses the Custom play mode with loopIndex 0: at 0.5 it instantiates a copy of the
		// cube at Spawn and plays the sound.
		ACTIONDATA.ActionList custom = new ACTIONDATA.ActionList { length = 1, playMode = ACTIONDATA.PlayMode.Custom, loopIndex = 0 };
		ACTIONDATA.ObjectEnabled copy = Show(cube, ACTIONDATA.EnabledMod.Instantiate);
		copy.enabledPos = spawn.transform;
		custom.action.Add(At(0.5f, copy, Message(sound.gameObject, soundPlayer, "Play")));
		player.actionList.Add(custom);
	}

	/// <summary>
	/// One timed step; a null enabled adds no ObjectEnabled entry, and no messages leaves
	/// monoScript empty.
	/// </summary>
	static ACTIONDATA.Action At(float time, ACTIONDATA.ObjectEnabled enabled, params ACTIONDATA.MonoScript[] messages)
	{
		ACTIONDATA.Action action = new ACTIONDATA.Action { time = time };
		if (enabled != null) action.objectEnabled.Add(enabled);
		action.monoScript.AddRange(messages);
		return action;
	}

	static ACTIONDATA.ObjectEnabled Show(GameObject target, ACTIONDATA.EnabledMod mode)
	{
		return new ACTIONDATA.ObjectEnabled { objects = target, enabledMode = mode };
	}

	/// <summary>
	/// Targets one receiver and one method; an int or bool value also sets the matching parameter
	/// mode, while null or any other value leaves monoMod and the parameters as the type sets them.
	/// </summary>
	static ACTIONDATA.MonoScript Message(GameObject target, MonoBehaviour receiver, string method, object value = null)
	{
		ACTIONDATA.MonoScript message = new ACTIONDATA.MonoScript { gameobject = target, monos = new[] { receiver }, method = new[] { method } };
		if (value is int)
		{
			message.monoMod = ACTIONDATA.MonoMsgMod.Integer;
			message.intParameters = (int)value;
		}
		else if (value is bool)
		{
			message.monoMod = ACTIONDATA.MonoMsgMod.Boolean;
			message.boolParameters = (bool)value;
		}
		return message;
	}

	/// <summary>
	/// Six album slots under Grid, each with a RawImage and a Button; the photo view starts active,
	/// the delete button inactive.
	/// </summary>
	static void BuildAlbum()
	{
		GameObject canvas = Obj("Canvas");
		PaintAlbum album = Obj("Album").AddComponent<PaintAlbum>();
		GameObject grid = Obj("Grid", canvas);
		for (int i = 0; i < 6; i++)
		{
			GameObject item = Obj("Item" + i, grid);
			item.AddComponent<RawImage>();
			item.AddComponent<Button>();
			album.albumItems.Add(item.AddComponent<AlbumItem>());
		}
		album.albumPhoto = Obj("Photo", canvas);
		album.albumPhoto.AddComponent<Animator>();
		Obj("PhotoImage", album.albumPhoto).AddComponent<RawImage>();
		ButtonOn("ClosePhotoButton", album.albumPhoto, album.ClosePhotos);
		album.deletePhoto = ButtonOn("DeleteButton", canvas, album.DeletePhotos, false).gameObject;
		ButtonOn("BackButton", canvas, album.BackBookScene);
	}
}
