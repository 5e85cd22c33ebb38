// Stand-in for the native Android library that NicoNicoImplementationAndroid creates through AndroidJavaObject:
// device capture, sign-in, upload and live servers, and the person at their screens. Plain classes named as the
// Java classes, keeping state and answering at once, through messages to the GameObject NicoNico.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace niconico.android
{
	public class Plugin
	{
		readonly string clientId, clientSecret;
		readonly Camera camera;
		internal Publisher publisher;
		string user;
		int framesPerSecond = 30, width, height, videos, programs;
		bool recording, paused, pausedInBackground, recordedMovie, uploading, viewVisible, childViewVisible;

		public Plugin(string clientId, string clientSecret, int configurationMode)
		{
			this.clientId = clientId;
			this.clientSecret = clientSecret;
			camera = new Camera(this);
		}

		internal static void Send(string method, object payload = null) =>
			Host.SendMessage("NicoNico", method, payload == null ? "" : payload as string ?? JsonSerializer.Serialize(payload));

		bool Publishing => publisher != null && publisher.publishing;
		internal bool Capturing => recording || Publishing;

		void ShowView() { Send("NicoNicoWillShowView"); viewVisible = true; Send("NicoNicoDidShowView"); }
		void HideView() { Send("NicoNicoWillHideView"); viewVisible = false; Send("NicoNicoDidHideView"); }

		internal void HideChildView()
		{
			if (!childViewVisible) return;
			Send("NicoNicoWillHideChildView");
			childViewVisible = false;
			Send("NicoNicoDidHideChildView");
		}

		// the publish menu takes the bottom quarter of the screen
		object MenuFrame() => new { x = 0, y = height - height / 4, width, height = height / 4 };

		public bool isEnabled() => true;
		public string getVersion() => "1.0.0";
		public int getFramesPerSecond() => framesPerSecond;
		public void setFramesPerSecond(int value) => framesPerSecond = value;
		public bool isViewVisible() => viewVisible;
		public bool isChildViewVisible() => childViewVisible;
		public Camera getCamera() => camera;
		public Publisher getPublisher() => publisher;
		public string getCurrentUser() => user;
		public void destroySession() => user = null;

		public void authenticate()
		{
			if (string.IsNullOrEmpty(clientId) || string.IsNullOrEmpty(clientSecret))
			{
				Send("NicoNicoDidFailWithError", new { domain = "oauth", code = "invalid_client", description = "A client id and secret are required.", reason = "" });
				return;
			}
			ShowView();
			string id = "player-" + clientId;
			user = JsonSerializer.Serialize(new { user_id = id, nickname = "Player", thumbnail_url = $"https://users.invalid/{id}.jpg", thumbnail_small_url = $"https://users.invalid/{id}-small.jpg", premium = false });
			HideView();
			Send("NicoNicoDidFinishAuthentication", user);
		}

		public void startRecording() { recording = true; paused = false; Send("NicoNicoDidStartRecording"); }
		public void pauseRecording() { paused = true; Send("NicoNicoDidPauseRecording"); }
		public void resumeRecording() { paused = false; Send("NicoNicoDidResumeRecording"); }

		public void stopRecording()
		{
			if (!recording) return;
			recording = false;
			recordedMovie = true;
			Send("NicoNicoDidFinishRecording");
		}

		public bool isRecording() => recording;
		public bool hasRecordedMovie() => recordedMovie;
		public bool isUploading() => uploading;

		public bool showUploadView(int category, string title, string description, string[] editableTags, string[] uneditableTags)
		{
			if (!recordedMovie || uploading) return false;
			ShowView();
			uploading = true;
			Send("NicoNicoDidStartUploading");
			for (int part = 1; part <= 4; part++) Send("NicoNicoDidProgressUploading", new { progress = part / 4.0 });
			uploading = false;
			string videoId = "video" + ++videos;
			Send("NicoNicoDidFinishUploading", new { videoId, url = "https://videos.invalid/watch/" + videoId });
			HideView();
			return true;
		}

		public bool showPortalView(string[] pickupContents, string title, string description, string[] uneditableTags)
		{
			if (Capturing) return false;
			ShowView();
			HideView();
			return true;
		}

		public bool showPublishView(string title, string description, string[] uneditableTags)
		{
			if (Capturing || uploading) return false;
			ShowView();
			HideView();
			publisher = new Publisher(this);
			Send("NicoNicoReadyForPublishing", new { program_id = "program" + ++programs, title, description, tags = uneditableTags });
			return true;
		}

		public bool showPublishMenu()
		{
			if (!Publishing) return false;
			Send("NicoNicoWillShowChildView");
			childViewVisible = true;
			Send("NicoNicoDidShowChildView");
			return true;
		}

		public void onEndDraw() => publisher?.OnEndDraw(framesPerSecond);

		// going to the background pauses a recording in progress, coming back resumes it
		public void onPause()
		{
			pausedInBackground = recording && !paused;
			if (pausedInBackground) pauseRecording();
		}

		public void onResume()
		{
			if (pausedInBackground) resumeRecording();
			pausedInBackground = false;
		}

		public void onScreenSizeChange(int width, int height)
		{
			object from = MenuFrame();
			this.width = width;
			this.height = height;
			if (!childViewVisible) return;
			Send("NicoNicoWillChangeChildView", MenuFrame());
			Send("NicoNicoDidChangeChildView", from);
		}
	}

	public class Camera
	{
		readonly Plugin plugin;
		bool running, audioOnly, previewVisible = true;
		int gravity;
		float x, y, width = 320, height = 180, borderWidth, margin, gain = 1;
		float[] borderColor = { 1, 1, 1, 1 };

		public Camera(Plugin plugin) { this.plugin = plugin; }

		public void startSession() { running = true; Plugin.Send("NicoNicoCameraDidStartSession"); }
		public void stopSession() { running = false; Plugin.Send("NicoNicoCameraDidStopSession"); }
		public bool isRunning() => running;
		public bool isRecording() => running && plugin.Capturing;
		public bool isAudioOnly() => audioOnly;
		public void setAudioOnly(bool value) => audioOnly = value;
		public bool isPreviewVisible() => previewVisible;
		public void setPreviewVisible(bool value) => previewVisible = value;
		public int getPreviewGravity() => gravity;
		public void setPreviewGravity(int value) => gravity = value;
		public float getPreviewPositionX() => x;
		public void setPreviewPositionX(float value) => x = value;
		public float getPreviewPositionY() => y;
		public void setPreviewPositionY(float value) => y = value;
		public float getPreviewWidth() => width;
		public void setPreviewWidth(float value) => width = value;
		public float getPreviewHeight() => height;
		public void setPreviewHeight(float value) => height = value;
		public float getPreviewBorderWidth() => borderWidth;
		public void setPreviewBorderWidth(float value) => borderWidth = value;
		public float[] getPreviewBorderColor() => borderColor;
		public void setPreviewBorderColor(float r, float g, float b, float a) => borderColor = new[] { r, g, b, a };
		public float getPreviewMargin() => margin;
		public void setPreviewMargin(float value) => margin = value;
		public bool isVideoRecordingSupported() => true;
		public bool isAudioRecordingSupported() => true;
		public bool checkCameraRecordingPermission() => true;
		public float getMicrophoneGain() => gain;
		public void setMicrophoneGain(float value) => gain = value;
	}

	public class Publisher
	{
		const float ProgramLength = 30 * 60;

		readonly Plugin plugin;
		readonly List<(int number, string text)> heldComments = new List<(int, string)>();
		internal bool publishing;
		bool paused;
		float elapsedTime;
		int comments;

		public Publisher(Plugin plugin) { this.plugin = plugin; }

		public void startPublishing()
		{
			publishing = true;
			paused = false;
			Plugin.Send("NicoNicoDidStartPublishing");
			foreach (var comment in heldComments) Deliver("NicoNicoDidReceiveCommentWhileDisconnectedInPublishing", comment.number, comment.text);
			heldComments.Clear();
		}

		public void pausePublishing() { paused = true; Plugin.Send("NicoNicoDidPausePublishing"); }

		public void stopPublishing()
		{
			publishing = false;
			plugin.HideChildView();
			Plugin.Send("NicoNicoDidFinishPublishing");
		}

		public void postBroadcasterComment(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				Plugin.Send("NicoNicoPublisherDidPostBroadcasterComment", new { domain = "publisher", code = 400, description = "The comment is empty.", reason = "empty_comment" });
				return;
			}
			Plugin.Send("NicoNicoPublisherDidPostBroadcasterComment", "");
			if (paused) heldComments.Add((++comments, text));
			else Deliver("NicoNicoDidReceiveCommentInPublishing", ++comments, text);
		}

		void Deliver(string method, int number, string text)
		{
			Plugin.Send(method, new { number, text });
			Plugin.Send("NicoNicoDidUpdateProgramStatistics", new { viewer_count = 0, comment_count = number });
		}

		internal void OnEndDraw(int framesPerSecond)
		{
			if (!publishing || paused) return;
			elapsedTime += 1f / framesPerSecond;
			Plugin.Send("NicoNicoDidUpdatePublishTimes", new { elapsed_time = elapsedTime, remaining_time = ProgramLength - elapsedTime });
		}
	}
}
