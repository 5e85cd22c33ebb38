/*
 * Checks NicoNico by the ordered names of the events it raises. The constructor attaches one
 * logging handler per event and runs a first frame. Each test then calls NicoNico, pauses the
 * host, runs frames or sends raw messages, and reads the log through Take, which also empties it.
 * The host keeps its objects in one static list and Screen is static too, so Dispose quits the
 * host to empty that list between tests, and parallel runs are turned off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test brings NicoNico up as a scene does and drives it through the engine and native stand-ins.
public class NicoNicoTests : IDisposable
{
	readonly List<string> log = new List<string>();
	readonly NicoNico nico;

	/// <summary>
	/// These are the default keys for every test; the private constructor lets a test bring
	/// NicoNico up with other keys.
	/// </summary>
	public NicoNicoTests() : this("client", "secret") {}

	NicoNicoTests(string clientId, string clientSecret)
	{
		// Screen is static and one test switches to 1280×720, so each test starts again from
		// 1920×1080.
		Screen.SetResolution(1920, 1080, true);
		nico = BringUp(clientId, clientSecret);
		nico.FailedError += (domain, code, description, reason) => log.Add($"FailedError {domain} {code} {reason}");
		nico.WillOpenView += () => log.Add("WillOpenView");
		nico.ClosedView += () => log.Add("ClosedView");
		nico.OpenedChildView += () => log.Add("OpenedChildView");
		nico.ClosedChildView += () => log.Add("ClosedChildView");
		nico.WillChangeSizeChildView += frame => log.Add($"WillChangeSizeChildView {frame.y} {frame.width}");
		nico.ChangedSizeChildView += frame => log.Add($"ChangedSizeChildView {frame.y} {frame.width}");
		nico.StartedRecording += () => log.Add("StartedRecording");
		nico.PausedRecording += () => log.Add("PausedRecording");
		nico.ResumedRecording += () => log.Add("ResumedRecording");
		nico.StoppedRecording += () => log.Add("StoppedRecording");
		nico.StartedUploading += () => log.Add("StartedUploading");
		nico.ProgressUploading += progress => log.Add($"ProgressUploading {progress}");
		nico.FinishedUploading += (videoId, url) => log.Add($"FinishedUploading {videoId} {url}");
		nico.ReadyForPublishing += publisher => log.Add($"ReadyForPublishing {publisher.CurrentProgram.Title} {string.Join(",", publisher.CurrentProgram.Tags)}");
		nico.StartedPublishing += () => log.Add("StartedPublishing");
		nico.PausedPublishing += () => log.Add("PausedPublishing");
		nico.StoppedPublishing += () => log.Add("StoppedPublishing");
		// This logs the sum, which stays at the native program length of 30 × 60 = 1800 for any
		// frame rate, because the elapsed time is added to it and taken from it alike.
		nico.UpdatePublishTimes += (elapsed, remaining) => log.Add($"UpdatePublishTimes {elapsed + remaining}");
		nico.UpdateProgramStatistics += statistics => log.Add($"UpdateProgramStatistics {statistics.CommentCount}");
		nico.ReceivedCommentInPublishing += comment => log.Add($"ReceivedCommentInPublishing {comment.Number} {comment.Text}");
		nico.ReceivedCommentWhileDisconnectedInPublishing += comment => log.Add($"ReceivedCommentWhileDisconnectedInPublishing {comment.Text}");
		nico.PostedBroadcasterComment += () => log.Add("PostedBroadcasterComment");
		nico.CameraStartedSession += () => log.Add("CameraStartedSession");
		nico.CameraStoppedSession += () => log.Add("CameraStoppedSession");
		nico.FinishedAuthentication += user => log.Add($"FinishedAuthentication {user.UserId}");
		// The first frame runs Start and then Update on every live component, so NicoNico has
		// started before a test body runs.
		Host.Frame();
	}

	public void Dispose() => Host.Quit();

	// as a scene does: the keys are set before Awake
	static NicoNico BringUp(string clientId, string clientSecret)
	{
		var gameObject = new GameObject("NicoNico");
		gameObject.SetActive(false);
		var nico = gameObject.AddComponent<NicoNico>();
		nico.clientId = clientId;
		nico.clientSecret = clientSecret;
		gameObject.SetActive(true);
		return nico;
	}

	List<string> Take()
	{
		var taken = new List<string>(log);
		log.Clear();
		return taken;
	}

	/// <summary>
	/// Leaves a started program and an empty log, for tests that begin from live publishing.
	/// </summary>
	NicoNicoPublisher Publish()
	{
		nico.ShowPublishView("Night run", "live", new List<string> { "game", "live" });
		nico.Publisher.StartPublishing();
		Take();
		return nico.Publisher;
	}

	[Fact]
	public void StartBringsUpOneEnabledNicoNico()
	{
		Assert.Same(nico, NicoNico.SharedInstance);
		Assert.True(nico.IsEnabled);
		Assert.Equal("1.0.0", nico.Version);

		// A second NicoNico added later is expected to leave SharedInstance alone and to get no
		// back end, so reading its IsEnabled throws.
		var second = new GameObject("Other").AddComponent<NicoNico>();
		Host.Frame();
		Assert.Same(nico, NicoNico.SharedInstance);
		Assert.Throws<NullReferenceException>(() => second.IsEnabled);
	}

	[Fact]
	public void MessagesBecomeEvents()
	{
		Host.SendMessage("NicoNico", "NicoNicoDidFailWithError", "{\"domain\":\"d\",\"code\":7,\"description\":\"x\",\"reason\":\"\"}");
		Host.SendMessage("NicoNico", "NicoNicoDidFailWithError", "{\"domain\":\"d\",\"code\":\"busy\",\"description\":\"x\",\"reason\":\"\"}");
		Host.SendMessage("NicoNico", "NicoNicoWillChangeChildView", "{\"x\":0,\"y\":1.5,\"width\":20,\"height\":10}");
		Host.SendMessage("NicoNico", "NicoNicoDidUpdatePublishTimes", "{\"elapsed_time\":1.5,\"remaining_time\":8}");
		Host.SendMessage("NicoNico", "NicoNicoDidFailWithError", "");
		Host.SendMessage("NicoNico", "NicoNicoDidFinishUploading", "not json");
		// A numeric code passes as is, while a text code becomes its string hash with the text as
		// reason. The frame keeps y 1.5 and width 20, the times log 1.5 + 8 = 9.5, and the empty
		// and non-JSON messages raise nothing. The hash is computed here, in the same process,
		// because string hashes vary between runs.
		Assert.Equal(new[] { "FailedError d 7 ", $"FailedError d {"busy".GetHashCode()} busy", "WillChangeSizeChildView 1.5 20", "UpdatePublishTimes 9.5" }, Take());
	}

	[Fact]
	public void BackgroundPausesRecordingAndQuitForgetsNicoNico()
	{
		nico.StartRecording();
		// Going to the background while recording pauses it, and coming back resumes it.
		Host.Pause(true);
		Host.Pause(false);
		Assert.Equal(new[] { "StartedRecording", "PausedRecording", "ResumedRecording" }, Take());

		nico.PauseRecording();
		// A recording the game has already paused is neither paused again nor resumed by
		// background and foreground.
		Host.Pause(true);
		Host.Pause(false);
		Assert.Equal(new[] { "PausedRecording" }, Take());

		Host.Quit();
		// After Quit the object is gone from the host. This message, sent straight to the
		// GameObject, is expected to raise no event, and SharedInstance no longer points at this
		// NicoNico.
		nico.gameObject.SendMessage("NicoNicoDidFinishRecording");
		Assert.Empty(log);
		Assert.NotSame(nico, NicoNico.SharedInstance);
	}

	[Fact]
	public void SignInSetsTheCurrentUserUntilTheSessionIsDestroyed()
	{
		nico.Authenticate();
		Assert.Equal(new[] { "WillOpenView", "ClosedView", "FinishedAuthentication player-client" }, Take());
		Assert.Equal("player-client", nico.CurrentUser.UserId);
		nico.DestroySession();
		Assert.Null(nico.CurrentUser);
	}

	[Fact]
	public void SignInWithoutASecretFails()
	{
		// Quit comes first so that the NicoNico built with an empty secret is the only one in the
		// host.
		Host.Quit();
		var withoutSecret = new NicoNicoTests("client", "");
		withoutSecret.nico.Authenticate();
		// Without a secret the native side answers with an oauth error, whose text code
		// invalid_client shows as its hash, and no user is set.
		Assert.Equal(new[] { $"FailedError oauth {"invalid_client".GetHashCode()} invalid_client" }, withoutSecret.Take());
		Assert.Null(withoutSecret.nico.CurrentUser);
	}

	[Fact]
	public void RecordingLeavesAMovie()
	{
		nico.FramesPerSecond = 60;
		Assert.Equal(60, nico.FramesPerSecond);
		nico.StartRecording();
		Assert.True(nico.IsRecording);
		nico.PauseRecording();
		nico.ResumeRecording();
		// A movie exists only once the recording stops, not while it runs or is paused.
		Assert.False(nico.HasRecordedMovie);
		nico.StopRecording();
		Assert.False(nico.IsRecording);
		Assert.True(nico.HasRecordedMovie);
		Assert.Equal(new[] { "StartedRecording", "PausedRecording", "ResumedRecording", "StoppedRecording" }, Take());
	}

	[Fact]
	public void UploadNeedsARecordedMovie()
	{
		// With no movie yet, the upload view is refused before any event.
		Assert.False(nico.ShowUploadView(NicoNico.VideoCategory.Game, "run", "", null, null));
		nico.StartRecording();
		nico.StopRecording();
		Take();
		Assert.True(nico.ShowUploadView(NicoNico.VideoCategory.Game, "run", "", new List<string> { "speedrun" }, null));
		// Progress comes in four steps, part / 4.0 for parts 1 to 4, and the first upload is
		// numbered video1.
		Assert.Equal(new[] { "WillOpenView", "StartedUploading", "ProgressUploading 0.25", "ProgressUploading 0.5", "ProgressUploading 0.75",
			"ProgressUploading 1", "FinishedUploading video1 https://videos.invalid/watch/video1", "ClosedView" }, Take());
		Assert.False(nico.IsUploading);
	}

	[Fact]
	public void PortalIsRefusedWhileRecording()
	{
		Assert.True(nico.ShowPortalView());
		Assert.Equal(new[] { "WillOpenView", "ClosedView" }, Take());
		nico.StartRecording();
		// The portal view is refused while a recording runs.
		Assert.False(nico.ShowPortalView());
	}

	[Fact]
	public void CameraSessionRecordsDuringARecording()
	{
		nico.Camera.StartSession();
		Assert.True(nico.Camera.IsRunning);
		// A running session is not recording until NicoNico records or publishes.
		Assert.False(nico.Camera.IsRecording);
		nico.StartRecording();
		Assert.True(nico.Camera.IsRecording);
		nico.Camera.StopSession();
		// CameraIsRunning is expected to read the same state as Camera.IsRunning.
		Assert.False(nico.CameraIsRunning());
		Assert.Equal(new[] { "CameraStartedSession", "StartedRecording", "CameraStoppedSession" }, Take());
	}

	[Fact]
	public void CameraSettingsReachTheNativeSide()
	{
		NicoNicoCamera camera = nico.Camera;
		camera.CameraPreviewGravity = NicoNicoCamera.PreviewGravity.BottomRight;
		camera.PreviewPositionX = 10;
		camera.PreviewPositionY = 20;
		camera.PreviewWidth = 300;
		camera.PreviewHeight = 200;
		camera.PreviewBorderWidth = 2;
		camera.PreviewMargin = 4;
		camera.IsAudioOnly = true;
		camera.IsPreviewVisible = false;
		camera.MicrophoneGain = 0.5f;
		// The colour is set through NicoNico's shortcut and read through the wrapper; both reach
		// the same native value.
		nico.CameraSetPreviewBorderColor(1, 0, 0, 0.5f);
		Assert.Equal(new Color(1, 0, 0, 0.5f), camera.PreviewBorderColor);
		Assert.Equal(NicoNicoCamera.PreviewGravity.BottomRight, nico.CameraGetPreviewGravity());
		Assert.Equal(new[] { 10f, 20f, 300f, 200f, 2f, 4f, 0.5f }, new[] { nico.CameraGetPreviewPositionX(), nico.CameraGetPreviewPositionY(),
			nico.CameraGetPreviewWidth(), nico.CameraGetPreviewHeight(), nico.CameraGetPreviewBorderWidth(), nico.CameraGetPreviewMargin(), nico.CameraGetMicrophoneGain() });
		Assert.True(nico.CameraIsAudioOnly());
		Assert.False(nico.CameraIsPreviewVisible());
		Assert.True(nico.CameraIsVideoRecordingSupported() && nico.CameraIsAudioRecordingSupported() && nico.CameraIsAudioCheckRecordingPermission());
	}

	[Fact]
	public void PublishingRunsFromReadyToStopped()
	{
		Assert.True(nico.ShowPublishView("Night run", "live", new List<string> { "game", "live" }));
		Assert.Equal(new[] { "WillOpenView", "ClosedView", "ReadyForPublishing Night run game,live" }, Take());

		NicoNicoPublisher publisher = nico.Publisher;
		publisher.StartPublishing();
		// A second publish view is refused while a program is live.
		Assert.False(nico.ShowPublishView());
		Host.Frame();
		publisher.PausePublishing();
		Host.Frame();
		publisher.StopPublishing();
		// Only the frame before the pause yields a time update; a paused publisher skips its
		// frame.
		Assert.Equal(new[] { "StartedPublishing", "UpdatePublishTimes 1800", "PausedPublishing", "StoppedPublishing" }, Take());
		// Stopping is expected to drop the publisher wrapper.
		Assert.Null(nico.Publisher);
	}

	[Fact]
	public void PublishingFeedsFramesWithNoStartedHandler()
	{
		Host.Quit();
		var bare = BringUp("client", "secret");
		// Only this handler is attached, to show that frames reach the publisher even when nothing
		// listens for StartedPublishing.
		bare.UpdatePublishTimes += (elapsed, remaining) => log.Add($"UpdatePublishTimes {elapsed + remaining}");
		Host.Frame();
		bare.ShowPublishView("Night run", "live", new List<string> { "game", "live" });
		bare.Publisher.StartPublishing();
		Host.Frame();
		Assert.Equal(new[] { "UpdatePublishTimes 1800" }, Take());
	}

	[Fact]
	public void CommentsComeBackWithStatistics()
	{
		NicoNicoPublisher publisher = Publish();
		publisher.PostBroadcasterComment("hello");
		publisher.PostBroadcasterComment("");
		publisher.PausePublishing();
		publisher.PostBroadcasterComment("away");
		publisher.StartPublishing();
		// The empty comment comes back as a publisher error and takes no number, so the comment
		// posted while paused is number 2. It is held, then delivered just after publishing starts
		// again, with statistics counting 2.
		Assert.Equal(new[] { "PostedBroadcasterComment", "ReceivedCommentInPublishing 1 hello", "UpdateProgramStatistics 1",
			"FailedError publisher 400 empty_comment", "PausedPublishing", "PostedBroadcasterComment", "StartedPublishing",
			"ReceivedCommentWhileDisconnectedInPublishing away", "UpdateProgramStatistics 2" }, Take());
		// LatestStatistics follows the last statistics message.
		Assert.Equal(2, publisher.CurrentProgram.LatestStatistics.CommentCount);
	}

	[Fact]
	public void PublishMenuFollowsTheScreenWhilePublishing()
	{
		// No menu is shown before publishing.
		Assert.False(nico.ShowPublishMenu());
		NicoNicoPublisher publisher = Publish();
		Assert.True(nico.ShowPublishMenu());
		Assert.True(nico.IsChildViewVisible);
		Screen.SetResolution(1280, 720, true);
		Host.Frame();
		publisher.StopPublishing();
		// The menu frame is the bottom quarter of the screen: at 1920×1080, y = 1080 − 270 = 810,
		// and at 1280×720, y = 720 − 180 = 540. The frame after the resize raises the new frame
		// first and then the old one, and stopping closes the menu before the stop event.
		Assert.Equal(new[] { "OpenedChildView", "WillChangeSizeChildView 540 1280", "ChangedSizeChildView 810 1920",
			"UpdatePublishTimes 1800", "ClosedChildView", "StoppedPublishing" }, Take());
		Assert.False(nico.IsChildViewVisible);
	}
}
