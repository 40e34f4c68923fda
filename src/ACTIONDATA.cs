/*
 * Serializable containers and enums that describe timed action sequences: an ActionList holds
 * ordered Actions with a play mode, a loop index and a length, and each Action carries a time plus
 * lists of object toggles and script calls. The code here only stores these values and sets their
 * defaults; nothing in it plays them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ACTIONDATA {
	
	[System.Serializable]
	public class ActionList{
		public  List<Action> action;
		
		public PlayMode playMode;
		
		public int loopIndex;
		
		public float length;
		
		public ActionList()
		{
			this.action = new List<Action>();
			playMode = PlayMode.Once;
			loopIndex = 0;
			length = 0;
		}
	}
	
	[System.Serializable]
	public class Action{
		public float                   time;
		public List<ObjectEnabled>     objectEnabled;
		public List<MonoScript>        monoScript;
		
		public Action()
		{
			objectEnabled      =  new List<ObjectEnabled>();
			monoScript         = new List<MonoScript>();
		}
	}
	
	[System.Serializable]
	public class ObjectEnabled
	{
		public GameObject objects;
		public EnabledMod      enabledMode;
		public Transform enabledPos;
		
		public ObjectEnabled()
		{
			enabledMode = EnabledMod.Renderer_ON;
		}
	}
	
	/// <summary>
	/// monoSelect and methodSelect are indices into the monos and method arrays. Both start at 0
	/// while the arrays start null, so a new MonoScript has no target until the arrays are filled.
	/// </summary>
	[System.Serializable]
	public class MonoScript{
		public GameObject gameobject;
		public MonoBehaviour[] monos;
		public int monoSelect;
		public string[] method;
		public int methodSelect;
		public MonoMsgMod monoMod = MonoMsgMod.No_Parameters;
		public bool boolParameters = false;
		public int  intParameters = 0;
		
		public MonoScript()
		{
			gameobject = null;
			monos = null;
			monoSelect = 0;
			monoMod = MonoMsgMod.No_Parameters;
			boolParameters = false;
			intParameters = 0;
		}
	}
	
	[System.Serializable]
	public enum EnabledMod
	{
		Renderer_ON,
		Renderer_OFF,
		Enabled_ON,
		Enabled_OFF,
		Instantiate
	};
	
	[System.Serializable]
	public enum MonoMsgMod
	{
		No_Parameters,
		Boolean,
		Integer
	}
	
	[System.Serializable]
	public enum PlayMode
	{
		Once,
		Loop,
		Custom
	}
}
