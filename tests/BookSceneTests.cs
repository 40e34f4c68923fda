/*
 * Plays the book, scene and main scenes through Engine and Command. A page reported as tracked is
 * captured and painted onto a model clone, a page out of frame warns first, and losing tracking
 * moves the model root to the overlay. The tests also check that buttons reach the model's voices
 * and link, and that the action-list player, model animation, sound players and screenshot each
 * work. Capture is the shared setup for tests that need the model present, and the later Run calls
 * in those tests count from the time it has already spent.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BookSceneTests : PlayerTest
{
	/// <summary>Opens book 1 and tracks its page in frame until the model is out.</summary>
	static void Capture()
	{
		Engine.LoadScene("book1");
		Engine.Frame();
		Command("track Page1 TRACKED");
		Run(1.5f);
	}

	[Fact]
	public void TrackedPageInFrameIsPaintedOntoTheModel()
	{
		Capture();

		GameObject model = Find("Model(Clone)");
		Assert.Same(Find("root").transform, model.transform.parent);
		// The captured texture is the size of the screen, 1920 by 1080 here.
		Texture capture = Find<Renderer>("Body").materials[0].mainTexture;
		Assert.Equal(1920, capture.width);
		Assert.Equal(1080, capture.height);
		Renderer prefabBody = Object.FindObjectOfType<PaintImageTarget>().targetPrefabs.GetComponentInChildren<Renderer>();
		// The prefab's material still has no texture because painting went into the clone's own
		// material copies: Renderer.materials copies on first use, and CloneFor gives the clone
		// its own list.
		Assert.Null(prefabBody.materials[0].mainTexture);
		Assert.True(Find<Renderer>("Body").enabled);
		Assert.True(Vuforia.CameraDevice.Instance.IsRunning);
		Assert.NotNull(Find("CloseImageTargetButton"));
		Run(1.2f);
		Assert.True(Find<AudioSource>("VoiceCN").isPlaying);
		Assert.True(Find<Animation>("Body").IsPlaying("Dance"));
	}

	[Fact]
	public void PageOutOfFrameWarnsAndIsCapturedOnceInFrame()
	{
		Engine.LoadScene("book1");
		Engine.Frame();
		// A pose with 300 as its second value leaves the page out of frame, and 500 brings it
		// back, as the warning and done tips that follow show.
		Command("pose 0 300 0");
		Command("track Page1 TRACKED");
		Run(1.5f);

		Assert.NotNull(Find("ScanWarningTip"));
		Assert.Null(Find("ScanDoneTip"));
		Assert.Null(Find("Model(Clone)"));
		Command("pose 0 500 0");
		Engine.Frame();
		Assert.Null(Find("ScanWarningTip"));
		// One frame after the page comes into frame the warning is gone, but the model needs the
		// further 1.5 seconds before it appears.
		Assert.NotNull(Find("ScanDoneTip"));
		Run(1.5f);
		Assert.NotNull(Find("Model(Clone)"));
	}

	[Fact]
	public void LostPageGlidesToTheOverlayAndCloseRemovesTheModel()
	{
		Capture();
		Command("track Page1 NOT_FOUND");
		Run(3);

		Assert.Equal(Find("Overlay").transform.position.ToString(), Find("root").transform.position.ToString());
		Command("track Page1 TRACKED");
		Run(3);
		// Tracking again brings the root back to the origin.
		Assert.Equal(Vector3.zero.ToString(), Find("root").transform.position.ToString());
		// Tracking again must not make a second painted model.
		Assert.Single(Object.FindObjectsOfType(typeof(PaintObject)));

		Command("click CloseImageTargetButton");
		Assert.Null(Find("Model(Clone)"));
		Assert.Null(Find("CloseImageTargetButton"));
		// Closing removes the model and its close button and shows the scan background again.
		Assert.NotNull(Find("ScanBackground"));
	}

	[Fact]
	public void SoundAndMuteButtonsReachTheModel()
	{
		Capture();
		Command("click ChangeAudioButton");
		Command("click Model(Clone) PlaySound");

		// After the language button is clicked, the sound button shows the English sprite and
		// PlaySound starts the English voice instead of the Chinese one.
		Assert.Equal("sound_en", Find<Image>("ChangeAudioButton").sprite.name);
		Assert.True(Find<AudioSource>("VoiceEN").isPlaying);
		Assert.False(Find<AudioSource>("VoiceCN").isPlaying);
		Command("click OpenAudioButton");
		Assert.Equal("Animator Audio_Out", Find<Animator>("OpenAudioButton").ToString());
		// The voice is stopped by hand first, so the next assert passes only if the muted state
		// keeps PlaySound from starting it again.
		Find<AudioSource>("VoiceEN").Stop();
		Command("click Model(Clone) PlaySound");
		Assert.False(Find<AudioSource>("VoiceEN").isPlaying);
	}

	[Fact]
	public void TapOnTheModelsButtonOpensItsAddressAndSendsItsMessage()
	{
		Capture();
		// The button's world position is projected to screen pixels, so the second touch lands on
		// its projected centre.
		Vector3 button = Camera.main.WorldToScreenPoint(Find("Button3D").transform.position);
		// A touch 60 pixels to the right of that centre must miss, so neither the link is opened
		// nor the effect sound played.
		Command(string.Format(CultureInfo.InvariantCulture, "touch began {0} {1}", button.x + 60, button.y));
		Engine.Frame();

		Assert.DoesNotContain("OpenURL", output.ToString());
		Assert.False(Find<AudioSource>("Effect").isPlaying);
		Command(string.Format(CultureInfo.InvariantCulture, "touch began {0} {1}", button.x, button.y));
		Engine.Frame();
		Assert.Contains("OpenURL http://www.paintguide.example/content/paintar/html/model.html", output.ToString());
		Assert.True(Find<AudioSource>("Effect").isPlaying);
	}

	[Fact]
	public void TestSceneButtonsPlayTheActionLists()
	{
		Engine.LoadScene("scene");
		Engine.Frame();
		Renderer cube = Find<Renderer>("Cube");
		Assert.False(cube.enabled);

		Command("gui Animation_0");
		// The cube turns on between 0.4 and 0.6 seconds after the first list starts and is off
		// again by 2.1 seconds.
		Run(0.4f);
		Assert.False(cube.enabled);
		Run(0.2f);
		Assert.True(cube.enabled);
		Run(1.5f);
		Assert.False(cube.enabled);
		Assert.True(Find<AudioSource>("Sound").loop);

		Command("gui Animation_1");
		// The sphere is present at 0.1 seconds, gone by 1.1 and back by 2.1.
		Run(0.1f);
		Assert.NotNull(Find("Sphere"));
		Run(1);
		Assert.Null(Find("Sphere"));
		Run(1);
		Assert.NotNull(Find("Sphere"));

		Command("gui Animation_2");
		Run(0.6f);
		// After 0.6 seconds a cube clone stands at the Spawn object's position.
		Assert.Equal(Find("Spawn").transform.position.ToString(), Find("Cube(Clone)").transform.position.ToString());
		Assert.True(Find<AudioSource>("Sound").isPlaying);
		Run(0.5f);
		Assert.False(cube.enabled);
		Assert.NotNull(Find("Sphere"));
		Run(0.5f);
		Assert.True(cube.enabled);
	}

	[Fact]
	public void ActionListEditorsIgnoreIndicesPastTheEnd()
	{
		// Only action list 0 exists, with one time entry holding one script and one object entry,
		// so each call below that uses index 1 must change nothing.
		eTargetPlayer player = new GameObject("player").AddComponent<eTargetPlayer>();
		player.AddAction();
		player.AddTime(0);
		player.AddMonoScript(0, 0);
		player.AddObjectEnabled(0, 0);

		player.AddTime(1);
		player.AddMonoScript(1, 0);
		player.AddObjectEnabled(1, 0);
		player.RemoveMonoScript(1, 0, 0);
		player.RemoveObjectEnabled(1, 0, 0);
		player.RemoveTime(1, 0);
		player.RemoveAction(1);
		ACTIONDATA.Action action = Assert.Single(Assert.Single(player.actionList).action);
		Assert.Single(action.monoScript);
		Assert.Single(action.objectEnabled);

		// Removing at index 0 empties the entries, and removing time 0 then empties the list's
		// actions.
		player.RemoveMonoScript(0, 0, 0);
		player.RemoveObjectEnabled(0, 0, 0);
		Assert.Empty(action.monoScript);
		Assert.Empty(action.objectEnabled);
		player.RemoveTime(0, 0);
		Assert.Empty(player.actionList[0].action);
	}

	[Fact]
	public void ModelAnimationSetsSpeedAndTime()
	{
		Capture();
		eModelAnimation animation = Find<eModelAnimation>("Model(Clone)");
		AnimationState dance = Find<Animation>("Body")["Dance"];

		// Play(0) starts the Dance state at time 0 with speed 1, and Pause and Continue only set
		// the speed to 0 and back to 1.
		animation.Play(0);
		Assert.Equal(1, dance.speed);
		Assert.Equal(0, dance.time);
		animation.Pause();
		Assert.Equal(0, dance.speed);
		animation.Continue();
		Assert.Equal(1, dance.speed);
		// PlayBack starts the state at time 2 with speed -1, so it runs backwards from there while
		// still playing.
		animation.PlayBack(0);
		Assert.Equal(-1, dance.speed);
		Assert.Equal(2, dance.time);
		Assert.True(Find<Animation>("Body").IsPlaying("Dance"));
	}

	[Fact]
	public void SoundPlayersPlayPauseAndStop()
	{
		Engine.LoadScene("scene");
		Engine.Frame();
		AudioSource music = Find<AudioSource>("Music");
		Assert.True(music.isPlaying);
		Assert.True(music.loop);
		Command("click Music Pause");
		// AudioSource text gives clip name, play state and loop flag, so one assert checks that
		// pausing keeps the loop.
		Assert.Equal("AudioSource music paused loop", music.ToString());
		Find<AudioPlayer>("Music").Play();
		Assert.True(music.isPlaying);
		Find<AudioPlayer>("Music").Stop();
		Assert.Equal("AudioSource music stopped loop", music.ToString());

		eAudioPlayer sound = Find<eAudioPlayer>("Sound");
		sound.Play();
		sound.SetLoop(true);
		Assert.Equal("AudioSource Sound playing loop", Find<AudioSource>("Sound").ToString());
		sound.Pause();
		Assert.False(Find<AudioSource>("Sound").isPlaying);
		sound.Play();
		sound.Stop();
		Assert.Equal("AudioSource Sound stopped loop", Find<AudioSource>("Sound").ToString());

		Engine.LoadScene("main");
		AudioManager audio = Object.FindObjectOfType<AudioManager>();
		// Loop is set before the first frame, and the manager clears it on that frame.
		audio.cameraAudio.loop = true;
		Engine.Frame();
		Assert.False(audio.cameraAudio.loop);
		audio.PlayCameraAduio();
		audio.PlayBookAduio();
		audio.PlayButtonAduio();
		// Playing the button sound twice still leaves all three sources playing together.
		audio.PlayButtonAduio();
		Assert.True(audio.cameraAudio.isPlaying && audio.bookAudio.isPlaying && audio.buttonAudio.isPlaying);
	}

	[Fact]
	public void ScreenshotIsSavedAsPngAndAddedToTheAlbum()
	{
		Engine.LoadScene("book1");
		Engine.Frame();
		Command("click ScreenShotButton");
		// The UI object is gone while the shot is taken and returns within 0.2 seconds.
		Assert.Null(Find("UI"));
		Run(0.2f);

		Assert.NotNull(Find("UI"));
		string shot = Assert.Single(Directory.GetFiles(Path.Combine(dataPath, "DCIM", "PaintAR")));
		byte[] png = File.ReadAllBytes(shot);
		// By the PNG standard the width and height are big-endian 32-bit values at bytes 16 to 23,
		// and the low two bytes of each suffice here: 1920 is 0x0780, so byte 18 is 0x07 and byte
		// 19 is 0x80.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		Assert.Equal(1920, (png[18] << 8) | png[19]);
		Assert.Equal(1080, (png[22] << 8) | png[23]);
		Assert.Contains("<photo>" + shot + "</photo>", File.ReadAllText(Path.Combine(dataPath, "Album_New.xml")));
		// The saved path is both listed in the album file and passed to RefreshAlbum, which the
		// player writes to its output.
		Assert.Contains("RefreshAlbum " + shot, output.ToString());
	}
}
