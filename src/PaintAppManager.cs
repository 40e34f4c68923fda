/*
 * Shows four book buttons, tinted white when a serial is stored in PlayerPrefs under BookSerial
 * plus the slot index, and gray otherwise. Clicking a registered book stores its scene name under
 * LoadScene and switches to the loading scene. Clicking an unregistered one remembers its slot and
 * shows the registration panel, from which the QR scanner is started for that slot.
 * SaveBookRegistations records a key for a slot and recolors all books.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PaintAppManager : MonoBehaviour
{
    [System.Serializable]
    public class BookRegistation
    {
        public bool Registation;
        public string SerialKey;
        public BookRegistation(bool b, string s)
        {
            Registation = b;
            SerialKey = s;
        }
    }
    public GameObject registrationPlane;
    public GameObject registratingObject;
    /// <summary>
    /// Start walks four slots, so Books and BookISBN each need at least four entries, in the same
    /// order.
    /// </summary>
    public string[] BookISBN = new string[4];
    public Image[] Books = new Image[4];
    private int currentBook;
    private Color openColor = Color.white;
    private Color closeColor = Color.gray;
    private System.Collections.Generic.List<BookRegistation> bookRegistations;
    private QrcodeScan qrcode;
    private void Start()
    {
        qrcode = FindObjectOfType<QrcodeScan>();
        bookRegistations = new System.Collections.Generic.List<BookRegistation>();
        for (int i = 0; i < 4; i++)
        {
            bool b = false;
            string s = string.Empty;
            if (PlayerPrefs.HasKey("BookSerial" + i))
            {
                b = true;
                Books[i].color = openColor;
                s = PlayerPrefs.GetString("BookSerial" + i);
            }
            else
            {
                b = false;
                Books[i].color = closeColor;
                s = string.Empty;
            }
            bookRegistations.Add(new BookRegistation(b, s));
        }
    }

    public string GetBookISBN()
    {
        return BookISBN[currentBook];
    }
    public void SaveBookRegistations(int index, string key)
    {
        // Stored at once, so the book also reads as registered on the next Start.
        PlayerPrefs.SetString("BookSerial" + index, key);
        bookRegistations[index].Registation = true;
        bookRegistations[index].SerialKey = key;
        UpdateBook();
    }
    public void UpdateBook()
    {
        for (int i = 0; i < bookRegistations.Count; i++)
        {
            if (bookRegistations[i].Registation == true)
            {
                Books[i].color = openColor;
            }
            else
            {
                Books[i].color = closeColor;
            }
        }
    }
    public void OnClickBook(int index)
    {
        if (bookRegistations[index].Registation == true)
        {
            // Slot index 2 stores book3, the scene name that LoadScene.cs later opens.
            PlayerPrefs.SetString("LoadScene", "book" + (index + 1));
            SceneManager.LoadScene("loading");
        }
        else
        {
            // Remembered for OnClickRegistration and GetBookISBN.
            currentBook = index;
            registrationPlane.SetActive(true);

        }
    }

    public void OnClickRegistration()
    {
        registratingObject.SetActive(true);
        qrcode.SetScanQrCodeCode(currentBook);
        qrcode.OpenScanQrCode();
    }

    public void OnClickLoadTestScene()
    {
        PlayerPrefs.SetString("LoadScene", "scene");
        SceneManager.LoadScene("loading");
    }
}
