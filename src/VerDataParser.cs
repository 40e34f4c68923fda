/*
 * Reads version details for the running platform from flat JSON-like text without a JSON library.
 * The text is split on commas into entries, and each entry is split on colons into key and value.
 * GetJSONValue strips the surrounding quotes. The Android keys, which are also used in the Windows
 * editor, or the iOS keys fill a VerData; other platforms get one with default values.
 */
using System.Globalization;
using UnityEngine;

public class VerDataParser{

	private const string ANDROIDVERSION = "android version";
	private const string IOSVERSION = "ios version";
	private const string ANDROIDURL = "android version url";
	private const string IOSURL = "ios version url";
	private const string ANDROIDFORCE = "android force update";
	private const string IOSFORCE= "ios force update";
	private const string ANDROIDMESSAGE = "android version message";
	private const string IOSMESSAGE = "ios version message";

	public VerDataParser()
	{
	}
	public  VerData ParseVerData(string var)
	{

		VerData tempData = new VerData();

		// Entries are split at every comma, so a value containing a comma is cut there. Message
		// values also keep only the text before their first colon.
		string[] values = var.Split(new char[]{','});

		foreach(string value in values){
			string[] tempStr = value.Split(new char[]{':'});

			if(tempStr.Length > 1){
				string optionName = GetJSONValue(tempStr[0]);
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor){
					if(optionName.Equals(ANDROIDVERSION)){	
						tempData.SetVersion(float.Parse(GetJSONValue(tempStr[1]), CultureInfo.InvariantCulture));
					}else if(optionName.Equals(ANDROIDURL)){
						string temp = string.Empty;
						// Rejoins the pieces split at colons inside the URL: the value "a:b"
						// splits into "a and b" and is rebuilt as "a:b" before its quotes are
						// stripped.
						for(int i = 1; i < tempStr.Length; i++){
							temp += tempStr[i];
							if(i < tempStr.Length - 1)
							{
								temp += ":";
							}
						}
						tempData.SetVersionURL(GetJSONValue(temp));
					}else if(optionName.Equals(ANDROIDFORCE)){
						tempData.SetForceUpdate(int.Parse(GetJSONValue(tempStr[1])));
					}else if(optionName.Equals(ANDROIDMESSAGE)){
						tempData.SetVersionMsg(GetJSONValue(tempStr[1]));
					}
				}else if(Application.platform == RuntimePlatform.IPhonePlayer){
					if(optionName.Equals(IOSVERSION)){	
						tempData.SetVersion(float.Parse(GetJSONValue(tempStr[1]), CultureInfo.InvariantCulture));
					}else if(optionName.Equals(IOSURL)){
						string temp = string.Empty;
						for(int i = 1; i < tempStr.Length; i++){
							temp += tempStr[i];
							if(i < tempStr.Length - 1)
							{
								temp += ":";
							}
						}
						tempData.SetVersionURL(GetJSONValue(temp));
					}else if(optionName.Equals(IOSFORCE)){
						tempData.SetForceUpdate(int.Parse(GetJSONValue(tempStr[1])));
					}else if(optionName.Equals(IOSMESSAGE)){
						tempData.SetVersionMsg(GetJSONValue(tempStr[1]));
					}
				}
			}
		}
	
		return tempData;
	}

	private string GetJSONValue(string val)
	{
		int first = val.IndexOf('"');
		int end = val.LastIndexOf('"');
		// Returns the text between the first and last quote. For "x", first is 0 and end is 2,
		// giving x. With fewer than two quotes, end becomes the length, so 1.2 comes back whole.
		if(end <= first) end = val.Length;
		int len = end - (first + 1);
		return val.Substring(first + 1, len);
	}
}
