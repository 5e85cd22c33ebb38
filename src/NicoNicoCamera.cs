/*
 * Wraps a Java camera object handed in by the plugin: every member forwards one call by method
 * name, so each read asks the native side again and nothing is held here but the object itself.
 * Values are converted on the way: the gravity crosses as its int, and the border colour as four
 * floats in r, g, b, a order.
 */
using UnityEngine;

public class NicoNicoCamera
{
	// the screen corner where the preview sits
	public enum PreviewGravity
	{
		/// <summary>
		/// The gravity crosses as this int, so member order is the value sent: TopLeft is 0 and
		/// BottomRight is 3. An int with no member casts to an unnamed value rather than failing.
		/// </summary>
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

	private AndroidJavaObject camera;

	public NicoNicoCamera(AndroidJavaObject camera)
	{
		this.camera = camera;
	}

	public void StartSession() { camera.Call("startSession"); }
	public void StopSession() { camera.Call("stopSession"); }

	public bool IsRunning { get { return camera.Call<bool>("isRunning"); } }
	public bool IsRecording { get { return camera.Call<bool>("isRecording"); } }

	public bool IsAudioOnly
	{
		get { return camera.Call<bool>("isAudioOnly"); }
		set { camera.Call("setAudioOnly", value); }
	}

	public bool IsPreviewVisible
	{
		get { return camera.Call<bool>("isPreviewVisible"); }
		set { camera.Call("setPreviewVisible", value); }
	}

	public PreviewGravity CameraPreviewGravity
	{
		get { return (PreviewGravity)camera.Call<int>("getPreviewGravity"); }
		set { camera.Call("setPreviewGravity", (int)value); }
	}

	public float PreviewPositionX
	{
		get { return camera.Call<float>("getPreviewPositionX"); }
		set { camera.Call("setPreviewPositionX", value); }
	}

	public float PreviewPositionY
	{
		get { return camera.Call<float>("getPreviewPositionY"); }
		set { camera.Call("setPreviewPositionY", value); }
	}

	public float PreviewWidth
	{
		get { return camera.Call<float>("getPreviewWidth"); }
		set { camera.Call("setPreviewWidth", value); }
	}

	public float PreviewHeight
	{
		get { return camera.Call<float>("getPreviewHeight"); }
		set { camera.Call("setPreviewHeight", value); }
	}

	public float PreviewBorderWidth
	{
		get { return camera.Call<float>("getPreviewBorderWidth"); }
		set { camera.Call("setPreviewBorderWidth", value); }
	}

	public Color PreviewBorderColor
	{
		get
		{
			// The array must hold at least four values, read in the order the setter sends them;
			// fewer throw IndexOutOfRangeException.
			float[] color = camera.Call<float[]>("getPreviewBorderColor");
			return new Color(color[0], color[1], color[2], color[3]);
		}
		set { camera.Call("setPreviewBorderColor", value.r, value.g, value.b, value.a); }
	}

	public float PreviewMargin
	{
		get { return camera.Call<float>("getPreviewMargin"); }
		set { camera.Call("setPreviewMargin", value); }
	}

	public bool IsVideoRecordingSupported { get { return camera.Call<bool>("isVideoRecordingSupported"); } }
	public bool IsAudioRecordingSupported { get { return camera.Call<bool>("isAudioRecordingSupported"); } }

	public bool CheckCameraRecordingPermission()
	{
		return camera.Call<bool>("checkCameraRecordingPermission");
	}

	public float MicrophoneGain
	{
		get { return camera.Call<float>("getMicrophoneGain"); }
		set { camera.Call("setMicrophoneGain", value); }
	}
}
