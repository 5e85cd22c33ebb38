/*
 * Android back end for NicoNico.Implementation: it creates the Java plugin from the client keys
 * and mode, and forwards most calls to it by method name. It keeps two wrappers. The camera is
 * fetched once in the constructor; the publisher is built by ReadyForPublishing from the given
 * program and dropped by FinishPublishing, so Publisher is null outside that span.
 * UpdateProgramStatistics and FinishPublishing work only on the C# side, and string lists cross as
 * arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using NicoNicoMiniJSON;

public class NicoNicoImplementationAndroid: NicoNico.Implementation
{
	private AndroidJavaObject plugin;
	private NicoNicoCamera camera;
	private NicoNicoPublisher publisher;

	/// <summary>
	/// True only when the player runs on Android.
	/// </summary>
	public static bool CanBeEnabled()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public NicoNicoImplementationAndroid(string clientId, string clientSecret, NicoNico.ConfigurationMode configurationMode)
	{
		// The mode crosses as its enum's int value, and the class name must match the Java class.
		plugin = new AndroidJavaObject("niconico.android.Plugin", clientId, clientSecret, (int)configurationMode);
		camera = new NicoNicoCamera(plugin.Call<AndroidJavaObject>("getCamera"));
	}

	public override NicoNicoCamera Camera { get { return camera; } }
	public override NicoNicoPublisher Publisher { get { return publisher; } }

	public override bool ShowUploadView(NicoNico.VideoCategory category, string title, string description, List<string> editableTags, List<string> uneditableTags)
	{
		return plugin.Call<bool>("showUploadView", (int)category, title, description, ToArray(editableTags), ToArray(uneditableTags));
	}

	public override bool ShowPublishView(string title = "", string description = "", List<string> uneditableTags = null)
	{
		return plugin.Call<bool>("showPublishView", title, description, ToArray(uneditableTags));
	}

	public override bool ShowPublishMenu()
	{
		return plugin.Call<bool>("showPublishMenu");
	}

	public override bool ShowPortalView(List<string> pickupContents = null, string title = "", string description = "", List<string> uneditableTags = null)
	{
		return plugin.Call<bool>("showPortalView", ToArray(pickupContents), title, description, ToArray(uneditableTags));
	}

	public override void StartRecording() { plugin.Call("startRecording"); }
	public override void StopRecording() { plugin.Call("stopRecording"); }
	public override void PauseRecording() { plugin.Call("pauseRecording"); }
	public override void ResumeRecording() { plugin.Call("resumeRecording"); }

	public override int FramesPerSecond
	{
		get { return plugin.Call<int>("getFramesPerSecond"); }
		set { plugin.Call("setFramesPerSecond", value); }
	}

	public override string Version { get { return plugin.Call<string>("getVersion"); } }
	public override bool IsRecording() { return plugin.Call<bool>("isRecording"); }
	public override bool IsUploading() { return plugin.Call<bool>("isUploading"); }
	public override bool HasRecordedMovie() { return plugin.Call<bool>("hasRecordedMovie"); }

	public override bool IsEnabled { get { return plugin.Call<bool>("isEnabled"); } }

	public override void ReadyForPublishing(NicoNicoPublisher.Program program)
	{
		// Each call builds a new wrapper, replacing any earlier one.
		publisher = new NicoNicoPublisher(plugin.Call<AndroidJavaObject>("getPublisher"), program);
	}

	public override void UpdateProgramStatistics(NicoNicoPublisher.Program.Statistics statistics)
	{
		// This needs a publisher, that is, a ReadyForPublishing call with no FinishPublishing
		// since; otherwise publisher is null and this throws NullReferenceException.
		publisher.CurrentProgram.LatestStatistics = statistics;
	}

	public override void FinishPublishing()
	{
		// Only the wrapper is dropped; nothing is sent to the plugin.
		publisher = null;
	}

	public override void Authenticate() { plugin.Call("authenticate"); }
	public override void DestroySession() { plugin.Call("destroySession"); }

	public override NicoNico.User CurrentUser
	{
		get
		{
			string json = plugin.Call<string>("getCurrentUser");
			// A null from the plugin means no signed-in user.
			if (json == null)
				return null;
			return new NicoNico.User(Json.Deserialize(json) as Dictionary<string, object>);
		}
	}

	public override bool IsViewVisible { get { return plugin.Call<bool>("isViewVisible"); } }
	public override bool IsChildViewVisible { get { return plugin.Call<bool>("isChildViewVisible"); } }

	public override void OnEndDraw() { plugin.Call("onEndDraw"); }
	public override void OnPause() { plugin.Call("onPause"); }
	public override void OnResume() { plugin.Call("onResume"); }
	public override void OnScreenSizeChange(int width, int height) { plugin.Call("onScreenSizeChange", width, height); }

	private static string[] ToArray(List<string> list)
	{
		// Null becomes an empty array, so the plugin gets an array for every list argument, as
		// when ShowPublishView runs with its defaults.
		return list == null ? new string[0] : list.ToArray();
	}
}
