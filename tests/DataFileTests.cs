/*
 * Round-trips data through the program's file helpers: the xml component saves and loads a Shelf,
 * AlbumXml writes photo paths and reads them back, and the registration answer types parse JSON
 * strings into typed fields.
 */
using System.IO;
using IxvaLin.Core.Registration;
using UnityEngine;
using Xunit;

/// <summary>
/// Holds only public fields with no constructor, so serializing and deserializing it needs no
/// setup.
/// </summary>
public class Shelf
{
	public string Owner;
	public int[] Books;
}

public class DataFileTests : PlayerTest
{
	[Fact]
	public void XmlSavesAnObjectAndLoadsItBack()
	{
		xml files = new GameObject("xml").AddComponent<xml>();
		string path = Path.Combine(dataPath, "shelf.xml");

		// A non-ASCII owner checks that the text survives writing and reading.
		files.Save(path, new Shelf { Owner = "李", Books = new[] { 1, 3 } }, typeof(Shelf));
		Shelf loaded = (Shelf)files.Load(path, typeof(Shelf));

		Assert.Equal("李", loaded.Owner);
		Assert.Equal(new[] { 1, 3 }, loaded.Books);
		// An empty asset name gives null.
		Assert.Null(files.LoadAsset("", typeof(Shelf)));
	}

	[Fact]
	public void AlbumXmlWritesPhotoPathsAndReadsThemBack()
	{
		AlbumXml albumXml = new GameObject("album").AddComponent<AlbumXml>();
		string path = Path.Combine(dataPath, "Album.xml");
		Album album = new Album();
		album.AddAlbum("/sd/DCIM/a.png");
		album.AddAlbum("/sd/DCIM/b.png");

		albumXml.CreateXml(path, album);

		Assert.Equal(album.albumsList, albumXml.LoadXml(path).albumsList);
		// A file that does not exist gives null rather than an exception.
		Assert.Null(albumXml.LoadXml(Path.Combine(dataPath, "none.xml")));
	}

	[Fact]
	public void RegistrationAnswersAreRead()
	{
		RegistrationResult registered = RegistrationResult.Parse("{\"State\":\"1\",\"Total\":\"5\",\"Registered\":\"2\"}");
		ValidationResult validated = ValidationResult.Parse("{\"State\":\"-4\",\"Registered\":\"3\",\"Date\":\"2026-12-01\"}");

		Assert.Equal(RegistrationState.NewRegistration, registered.State);
		Assert.Equal(5, registered.Total);
		Assert.Equal(2, registered.Registered);
		Assert.Equal(-4, validated.State);
		// Total is absent from the validation JSON and reads as 0.
		Assert.Equal(0, validated.Total);
		Assert.Equal(3, validated.Registered);
		Assert.Equal(new System.DateTime(2026, 12, 1), validated.Date);
	}
}
