/*
 * Writes small PNG files and an album XML listing them into dataPath, loads the album scene and
 * checks the RawImage items and the rewritten XML. The checks cover photos filling pages of six, a
 * swipe moving to the next page, opening and deleting a photo, and listed photos with no file
 * being dropped. Shown turns each item into the name it displays, or null for an empty slot.
 * SwipeLeft feeds one touch drag through Command, running a frame after each step.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AlbumTests : PlayerTest
{
	/// <summary>Writes that many photos and an album file that lists them; returns their paths.</summary>
	string[] Photos(int count)
	{
		string[] paths = Enumerable.Range(0, count).Select(i => Path.Combine(dataPath, "photo" + i + ".png")).ToArray();
		foreach (string path in paths)
		{
			using (FileStream file = File.Create(path))
			{
				// Each file holds one opaque pixel, which is enough to decode; the tests compare
				// only texture names.
				new StbImageWriteSharp.ImageWriter().WritePng(new byte[] { 9, 9, 9, 255 }, 1, 1, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, file);
			}
		}
		// The album lists full paths, so the deletion asserts below search the file for those same
		// strings.
		File.WriteAllText(Path.Combine(dataPath, "Album_New.xml"), "<Album>" + string.Concat(paths.Select(p => "<photo>" + p + "</photo>")) + "</Album>");
		return paths;
	}

	static string Shown(int item)
	{
		Texture texture = Find<RawImage>("Item" + item).texture;
		// A slot with no texture, or one whose colour is fully transparent, counts as showing
		// nothing, so hidden slots left over from an earlier page read as null.
		return texture == null || Find<RawImage>("Item" + item).color.a == 0 ? null : texture.name;
	}

	static void SwipeLeft()
	{
		// The drag goes from x 1500 to x 300, 1200 pixels to the left, and a frame after each
		// touch lets the scene see the began, moved and ended phases separately.
		Command("touch began 1500 500");
		Engine.Frame();
		Command("touch moved 900 500");
		Engine.Frame();
		Command("touch ended 300 500");
		Engine.Frame();
	}

	[Fact]
	public void PhotosFillPagesOfSixOpenAndDelete()
	{
		string[] photos = Photos(7);
		Engine.LoadScene("album");
		Engine.Frame();
		Engine.Frame();

		Assert.Equal(new[] { "photo0.png", "photo1.png", "photo2.png", "photo3.png", "photo4.png", "photo5.png" }, Enumerable.Range(0, 6).Select(Shown));
		Run(1.1f);
		SwipeLeft();
		// Seven photos give a first page of photo0 to photo5 and a second page where only slot 0
		// is filled.
		Assert.Equal(new[] { "photo6.png", null, null, null, null, null }, Enumerable.Range(0, 6).Select(Shown));

		Command("click Item0");
		Assert.Equal("photo6.png", Find<RawImage>("PhotoImage").texture.name);
		Assert.Equal("Animator AlbumShow_In", Find<Animator>("Photo").ToString());
		Command("click DeleteButton");
		Assert.Equal("Animator AlbumShow_Out", Find<Animator>("Photo").ToString());
		Assert.Null(Find("DeleteButton"));
		// Deleting photo6 removes its path from the album file, while photo5's path stays, so only
		// the opened photo is dropped.
		Assert.DoesNotContain(photos[6], File.ReadAllText(Path.Combine(dataPath, "Album_New.xml")));
		Assert.Contains(photos[5], File.ReadAllText(Path.Combine(dataPath, "Album_New.xml")));
		Assert.Null(Shown(0));
	}

	[Fact]
	public void MissingPhotosAreDroppedAndTheRestLoad()
	{
		string[] photos = Photos(5);
		File.Delete(photos[1]);
		File.Delete(photos[3]);
		Engine.LoadScene("album");
		Engine.Frame();
		Engine.Frame();

		Assert.True(Object.FindObjectOfType<PaintAlbum>().IsLoadDone());
		// With photo1 and photo3 removed from disk, the other three move up into slots 0 to 2 and
		// slot 3 stays empty.
		Assert.Equal(new[] { "photo0.png", "photo2.png", "photo4.png", null }, Enumerable.Range(0, 4).Select(Shown));
		// The album file itself is rewritten without the missing paths, as a fresh AlbumXml
		// reading it back shows.
		Assert.Equal(new[] { photos[0], photos[2], photos[4] }, new GameObject("xml").AddComponent<AlbumXml>().LoadXml(Path.Combine(dataPath, "Album_New.xml")).albumsList);
	}

	[Fact]
	public void SixPhotosMakeOnePage()
	{
		Photos(6);
		Engine.LoadScene("album");
		Engine.Frame();
		Engine.Frame();
		Run(1.1f);
		SwipeLeft();

		// Exactly six photos fill one page, so after the swipe the first page still shows photo0
		// to photo5.
		Assert.Equal("photo0.png", Shown(0));
		Assert.Equal("photo5.png", Shown(5));
	}
}
