// Stand-in for the Vuforia AR SDK and the device camera it drives. The host sets a page's
// tracking status; the camera keeps whether it runs and its focus mode.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
	public class VuforiaBehaviour : MonoBehaviour
	{
	}

	public static class VuforiaRuntimeUtilities
	{
		/// <summary>True while an enabled VuforiaBehaviour is in the scene.</summary>
		public static bool IsVuforiaEnabled()
		{
			return Object.FindObjectsOfType(typeof(VuforiaBehaviour)).Cast<VuforiaBehaviour>().Any(v => v.enabled);
		}
	}

	public class CameraDevice
	{
		public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }

		public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO }

		public static CameraDevice Instance { get; internal set; } = new CameraDevice();

		public bool IsRunning { get; private set; }

		public FocusMode Focus { get; private set; }

		public bool Init(CameraDirection direction) { return true; }

		public bool Deinit()
		{
			IsRunning = false;
			return true;
		}

		public bool Start()
		{
			IsRunning = true;
			return true;
		}

		public bool Stop()
		{
			IsRunning = false;
			return true;
		}

		public bool SetFocusMode(FocusMode mode)
		{
			Focus = mode;
			return true;
		}
	}

	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

		private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

		public Status CurrentStatus { get; private set; }

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
		{
			handlers.Add(handler);
		}

		/// <summary>The host's call: a new status, heard by the handlers only while this behaviour is enabled.</summary>
		public void SetStatus(Status status)
		{
			if (!enabled) return;
			Status previous = CurrentStatus;
			CurrentStatus = status;
			foreach (ITrackableEventHandler h in handlers.ToList())
			{
				try
				{
					h.OnTrackableStateChanged(previous, status);
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		public override string ToString() { return "Trackable " + CurrentStatus + (enabled ? "" : " (off)"); }
	}

	public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour
	{
	}

	public abstract class CloudRecoAbstractBehaviour : MonoBehaviour
	{
	}

	public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour
	{
	}
}
