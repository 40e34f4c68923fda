/*
 * Mirrors each Unity log message into a UI Text. It subscribes in Awake and unsubscribes in
 * OnDestroy, appends each entry in a color chosen by log type, and Clear empties the text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace IxvaLin.Core
{
	class Console : MonoBehaviour
	{
		[SerializeField]
		private Text _text;

		void Awake ()
		{
			Application.logMessageReceived += ApplicationOnLogMessageReceived;
		}

		void OnDestroy ()
		{
			Application.logMessageReceived -= ApplicationOnLogMessageReceived;
		}

		private void ApplicationOnLogMessageReceived ( string condition, string stackTrace, LogType type )
		{
			string color;

			switch (type)
			{
				case LogType.Error:
				case LogType.Assert:
					color = "#FF0000FF";
					break;

				case LogType.Warning:
					color = "#F0FF00FF";
					break;

				case LogType.Log:
					color = "#FFFFFFFF";
					// Plain logs drop the stack trace, so only their message line shows text; a
					// log type not listed here throws below.
					stackTrace = null;
					break;

				case LogType.Exception:
					color = "#008AFFFF";
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}

			_text.text += string.Format("- <color={0}>{1}\n<i><size=12>{2}</size></i></color>\n", color, condition, stackTrace);
		}

		public void Clear ()
		{
			_text.text = string.Empty;
		}
	}
}
