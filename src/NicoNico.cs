using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NicoNicoMiniJSON;

public class NicoNico: MonoBehaviour
{
	// NicoNico User Info
	public class User
	{
		public string UserId;
		public string NickName;
		public string ThumbnailURL;
		public string ThumbnailSmallURL;
		public bool IsPremium;
		
		public User(Dictionary<string, object> dictionary)
		{
			UserId = (string)dictionary["user_id"];
			NickName = (string)dictionary["nickname"];
			ThumbnailURL = (string)dictionary["thumbnail_url"];
			ThumbnailSmallURL = (string)dictionary["thumbnail_small_url"];
			IsPremium = (bool)dictionary["premium"];
		}
	}

	public enum ConfigurationMode
	{
		Debug,
		Release
	}
	
	public delegate void FailedErrorDelegate(string domain, int code, string description, string reason);
	public event FailedErrorDelegate FailedError;

	// view events
	public delegate void WillOpenViewDelegate();
	public event WillOpenViewDelegate WillOpenView;
	
	public delegate void OpenedViewDelegate();
	public event OpenedViewDelegate OpenedView;
	
	public delegate void WillCloseViewDelegate();
	public event WillCloseViewDelegate WillCloseView;
	
	public delegate void ClosedViewDelegate();
	public event ClosedViewDelegate ClosedView;
	
	// child-view events
	public delegate void WillOpenChildViewDelegate();
	public event WillOpenChildViewDelegate WillOpenChildView;
	
	public delegate void OpenedChildViewDelegate();
	public event OpenedChildViewDelegate OpenedChildView;
	
	public delegate void WillChangeSizeChildViewDelegate(Rect toFrame);
	public event WillChangeSizeChildViewDelegate WillChangeSizeChildView;
	
	public delegate void ChangedSizeChildViewDelegate(Rect fromFrame);
	public event ChangedSizeChildViewDelegate ChangedSizeChildView;
	
	public delegate void WillCloseChildViewDelegate();
	public event WillCloseChildViewDelegate WillCloseChildView;
	
	public delegate void ClosedChildViewDelegate();
	public event ClosedChildViewDelegate ClosedChildView;
	
	// recording events
	public delegate void StartedRecordingDelegate();
	public event StartedRecordingDelegate StartedRecording;
	
	public delegate void StoppedRecordingDelegate();
	public event StoppedRecordingDelegate StoppedRecording;
	
	public delegate void PausedRecordingDelegate();
	public event PausedRecordingDelegate PausedRecording;
	
	public delegate void ResumedRecordingDelegate();
	public event ResumedRecordingDelegate ResumedRecording;
	
	public delegate void StartedUploadingDelegate();
	public event StartedUploadingDelegate StartedUploading;
	
	public delegate void FinishedUploadingDelegate(string videoId, string url);
	public event FinishedUploadingDelegate FinishedUploading;
	
	public delegate void ProgressUploadingDelegate(float progress);
	public event ProgressUploadingDelegate ProgressUploading;
	
	public delegate void ReadyForPublishingDelegate(NicoNicoPublisher publisher);
	public event ReadyForPublishingDelegate ReadyForPublishing;
	
	public delegate void StartedPublishingDelegate();
	public event StartedPublishingDelegate StartedPublishing;
	
	public delegate void StoppedPublishingDelegate();
	public event StoppedPublishingDelegate StoppedPublishing;
	
	public delegate void PausedPublishingDelegate();
	public event PausedPublishingDelegate PausedPublishing;
	
	public delegate void BeginWaitingForPublishingDelegate();
	public event BeginWaitingForPublishingDelegate BeginWaitingForPublishing;
	
	public delegate void UpdateProgramStatisticsDelegate(NicoNicoPublisher.Program.Statistics statistics);
	public event UpdateProgramStatisticsDelegate UpdateProgramStatistics;
	
	public delegate void UpdatePublishTimesDelegate(float elapsedTime, float remainingTime);
	public event UpdatePublishTimesDelegate UpdatePublishTimes;
	
	public delegate void ReceivedCommentInPublishingDelegate(NicoNicoPublisher.Comment comment);
	public event ReceivedCommentInPublishingDelegate ReceivedCommentInPublishing;
	
	public delegate void ReceivedCommentWhileDisconnectedInPublishingDelegate(NicoNicoPublisher.Comment comment);
	public event ReceivedCommentWhileDisconnectedInPublishingDelegate ReceivedCommentWhileDisconnectedInPublishing;
	
	public delegate void PostedBroadcasterCommentDelegate();
	public event PostedBroadcasterCommentDelegate PostedBroadcasterComment;
	
	// camera events
	public delegate void CameraStartedSessionDelegate();
	public event CameraStartedSessionDelegate CameraStartedSession;
	
	public delegate void CameraStoppedSessionDelegate();
	public event CameraStoppedSessionDelegate CameraStoppedSession;

	// oauth events
	public delegate void FinishedAuthenticationDelegate(NicoNico.User user);
	public event FinishedAuthenticationDelegate FinishedAuthentication;
	
	#region Singleton
	private static object lockObject = new object();
	private static NicoNico instance = null;

	public static NicoNico SharedInstance
	{
		get
		{
			lock (lockObject)
			{
				if (instance == null)
				{
					instance = GameObject.FindObjectOfType(typeof(NicoNico)) as NicoNico;

					if (instance == null)
					{
						var isPrefab = false;
						if (Application.isEditor && !Application.isPlaying)
							isPrefab = true;

						if (!isPrefab)
						{
							var singletonObject = new GameObject("NicoNico");
							instance = singletonObject.AddComponent<NicoNico>();
						}
					}
				}
		
				return instance;
			}
		}
	}
	#endregion

	private Implementation implementation;
	
	[Header("NicoNico OAuth")]
	public string clientId;
	public string clientSecret;
	[Space(10)]
	public ConfigurationMode configurationMode;

	// singleton
	void Awake()
	{
		SetupAudio();
		
		if (this != SharedInstance)
		{
			GameObject.Destroy(gameObject);
	
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		if (implementation == null)
		{
			if (NicoNicoImplementationAndroid.CanBeEnabled())
				implementation = new NicoNicoImplementationAndroid(clientId, clientSecret, configurationMode);
			else
				implementation = new Implementation();
		}
		
		if (!IsEnabled)
			Debug.Log("NicoNico is not enabled.");
	}
	
	void OnApplicationQuit()
	{
		RemoveAllEvents();
	
		instance = null;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			implementation.OnPause();
			
			ActivateAudio(false);
		}
		else
		{
			implementation.OnResume();
		}
	}
	
	void Start()
	{
		SetupVideo();
		SetupAudio();
	}

	#region Video Support

	// We may be able to optimize CPU resource consumption by dispatching control flow to
	// CoRoutine to be waken up by some hooked method at the time the OpenGLES render thread
	// finished rendering a frame, or better yet, calling OnEndDraw directly from the render thread.
	IEnumerator RecordRendering()
	{
		while (true)
		{
			yield return new WaitForEndOfFrame();
			
			OnEndDraw();
		}
	}

	IEnumerator RecordRenderingOneShot()
	{
		yield return new WaitForEndOfFrame();

		OnEndDraw();
	}

	void OnEndDraw()
	{
		implementation.OnEndDraw();
	}

	int previousWidth, previousHeight;
	void Update()
	{
		if (Screen.width != previousWidth || Screen.height != previousHeight)
			implementation.OnScreenSizeChange(Screen.width, Screen.height);
		previousWidth = Screen.width;
		previousHeight = Screen.height;
	}

	#endregion

	#region Audio Support

	private void SetupAudio()
	{
	}

	private void ActivateAudio(bool active)
	{
	}

	#endregion

	#region Support Video

	Coroutine renderCoroutine;
	
	void SetupVideo()
	{
		// initial invoke
		StartCoroutine(RecordRenderingOneShot());
	}
	
	void ActivateVideo(bool active)
	{
		if (active)
		{
			if (renderCoroutine == null)
				renderCoroutine = StartCoroutine(RecordRendering());
		}
		else
		{
			if (renderCoroutine != null)
			{
				StopCoroutine(renderCoroutine);
				renderCoroutine = null;
			}
		}
	}
	#endregion

	#region Implementation Class

	private void RemoveAllEvents()
	{
		// Remove all the event handlers (delegates) as a workaround to avoid NullPointerExceptions
		// which can occur when events are being fired after the gameobject to be destroyed.
		if (FailedError != null)
		{
			foreach (NicoNico.FailedErrorDelegate d in FailedError.GetInvocationList())
				FailedError -= d;
		}
		if (WillOpenView != null)
		{
			foreach (NicoNico.WillOpenViewDelegate d in WillOpenView.GetInvocationList())
				WillOpenView -= d;
		}
		if (OpenedView != null)
		{
			foreach (NicoNico.OpenedViewDelegate d in OpenedView.GetInvocationList())
				OpenedView -= d;
		}
		if (WillCloseView != null)
		{
			foreach (NicoNico.WillCloseViewDelegate d in WillCloseView.GetInvocationList())
				WillCloseView -= d;
		}
		if (ClosedView != null)
		{
			foreach (NicoNico.ClosedViewDelegate d in ClosedView.GetInvocationList())
				ClosedView -= d;
		}
		if (WillOpenChildView != null)
		{
			foreach (NicoNico.WillOpenChildViewDelegate d in WillOpenChildView.GetInvocationList())
				WillOpenChildView -= d;
		}
		if (OpenedChildView != null)
		{
			foreach (NicoNico.OpenedChildViewDelegate d in OpenedChildView.GetInvocationList())
				OpenedChildView -= d;
		}
		if (WillChangeSizeChildView != null)
		{
			foreach (NicoNico.WillChangeSizeChildViewDelegate d in WillChangeSizeChildView.GetInvocationList())
				WillChangeSizeChildView -= d;
		}
		if (ChangedSizeChildView != null)
		{
			foreach (NicoNico.ChangedSizeChildViewDelegate d in ChangedSizeChildView.GetInvocationList())
				ChangedSizeChildView -= d;
		}
		if (WillCloseChildView != null)
		{
			foreach (NicoNico.WillCloseChildViewDelegate d in WillCloseChildView.GetInvocationList())
				WillCloseChildView -= d;
		}
		if (ClosedChildView != null)
		{
			foreach (NicoNico.ClosedChildViewDelegate d in ClosedChildView.GetInvocationList())
				ClosedChildView -= d;
		}
		if (StartedRecording != null)
		{
			foreach (NicoNico.StartedRecordingDelegate d in StartedRecording.GetInvocationList())
				StartedRecording -= d;
		}
		if (StoppedRecording != null)
		{
			foreach (NicoNico.StoppedRecordingDelegate d in StoppedRecording.GetInvocationList())
				StoppedRecording -= d;
		}
		if (PausedRecording != null)
		{
			foreach (NicoNico.PausedRecordingDelegate d in PausedRecording.GetInvocationList())
				PausedRecording -= d;
		}
		if (ResumedRecording != null)
		{
			foreach (NicoNico.ResumedRecordingDelegate d in ResumedRecording.GetInvocationList())
				ResumedRecording -= d;
		}
		if (StartedUploading != null)
		{
			foreach (NicoNico.StartedUploadingDelegate d in StartedUploading.GetInvocationList())
				StartedUploading -= d;
		}
		if (FinishedUploading != null)
		{
			foreach (NicoNico.FinishedUploadingDelegate d in FinishedUploading.GetInvocationList())
				FinishedUploading -= d;
		}
		if (ProgressUploading != null)
		{
			foreach (NicoNico.ProgressUploadingDelegate d in ProgressUploading.GetInvocationList())
				ProgressUploading -= d;
		}
		if (CameraStartedSession != null)
		{
			foreach (NicoNico.CameraStartedSessionDelegate d in CameraStartedSession.GetInvocationList())
				CameraStartedSession -= d;
		}
		if (CameraStoppedSession != null)
		{
			foreach (NicoNico.CameraStoppedSessionDelegate d in CameraStoppedSession.GetInvocationList())
				CameraStoppedSession -= d;
		}
		if (ReadyForPublishing != null)
		{
			foreach (NicoNico.ReadyForPublishingDelegate d in ReadyForPublishing.GetInvocationList())
				ReadyForPublishing -= d;
		}
		if (StartedPublishing != null)
		{
			foreach (NicoNico.StartedPublishingDelegate d in StartedPublishing.GetInvocationList())
				StartedPublishing -= d;
		}
		if (StoppedPublishing != null)
		{
			foreach (NicoNico.StoppedPublishingDelegate d in StoppedPublishing.GetInvocationList())
				StoppedPublishing -= d;
		}
		if (PausedPublishing != null)
		{
			foreach (NicoNico.PausedPublishingDelegate d in PausedPublishing.GetInvocationList())
				PausedPublishing -= d;
		}
		if (BeginWaitingForPublishing != null)
		{
			foreach (NicoNico.BeginWaitingForPublishingDelegate d in BeginWaitingForPublishing.GetInvocationList())
				BeginWaitingForPublishing -= d;
		}
		if (UpdateProgramStatistics != null)
		{
			foreach (NicoNico.UpdateProgramStatisticsDelegate d in UpdateProgramStatistics.GetInvocationList())
				UpdateProgramStatistics -= d;
		}
		if (UpdatePublishTimes != null)
		{
			foreach (NicoNico.UpdatePublishTimesDelegate d in UpdatePublishTimes.GetInvocationList())
				UpdatePublishTimes -= d;
		}
		if (ReceivedCommentInPublishing != null)
		{
			foreach (NicoNico.ReceivedCommentInPublishingDelegate d in ReceivedCommentInPublishing.GetInvocationList())
				ReceivedCommentInPublishing -= d;
		}
		if (ReceivedCommentWhileDisconnectedInPublishing != null)
		{
			foreach (NicoNico.ReceivedCommentWhileDisconnectedInPublishingDelegate d in ReceivedCommentWhileDisconnectedInPublishing.GetInvocationList())
				ReceivedCommentWhileDisconnectedInPublishing -= d;
		}
		if (PostedBroadcasterComment != null)
		{
			foreach (NicoNico.PostedBroadcasterCommentDelegate d in PostedBroadcasterComment.GetInvocationList())
				PostedBroadcasterComment -= d;
		}
		if (FinishedAuthentication != null)
		{
			foreach (NicoNico.FinishedAuthenticationDelegate d in FinishedAuthentication.GetInvocationList())
				FinishedAuthentication -= d;
		}
	}

	public class Implementation
	{
		public virtual NicoNicoCamera Camera { get { return null; } }
		public virtual NicoNicoPublisher Publisher { get { return null; } }
		public virtual bool ShowUploadView(VideoCategory category, string title, string description, List<string> editableTags, List<string> uneditableTags) { return false; }
		public virtual bool ShowPublishView(string title = "", string description = "", List<string> uneditableTags = null) { return false; }
		public virtual bool ShowPublishMenu() { return false; }
		public virtual bool ShowPortalView(List<string> pickupContents = null, string title = "", string description = "", List<string> uneditableTags = null) { return false; }

		public virtual void StartRecording() {}
		public virtual void StopRecording() {}
		public virtual void PauseRecording() {}
		public virtual void ResumeRecording() {}

		public virtual int FramesPerSecond { get { return 0; } set{} }
		public virtual string Version { get { return "0.00"; } }
		public virtual bool IsRecording() { return false; }
		public virtual bool IsUploading() { return false; }
		public virtual bool HasRecordedMovie() { return false; }

		public virtual bool IsEnabled { get{ return false; } }
		
		public virtual void ReadyForPublishing(NicoNicoPublisher.Program program) {}
		public virtual void UpdateProgramStatistics(NicoNicoPublisher.Program.Statistics statistics) {}
		public virtual void FinishPublishing() {}
		
		public virtual void Authenticate() {}
		public virtual void DestroySession() {}

		public virtual NicoNico.User CurrentUser { get { return null; } }
		public virtual bool IsViewVisible { get{ return false; } }
		public virtual bool IsChildViewVisible { get{ return false; } }

		public virtual void OnEndDraw() {}
		public virtual void OnPause() {}
		public virtual void OnResume() {}
		public virtual void OnScreenSizeChange(int width, int height) {}
	}
	
	#endregion

	#region Unofficial World Side Implementation
	
	private void NicoNicoDidFailWithError(string json)
	{
		if(json == null)
			return;
		if(json.Length == 0)
			return;
		
		Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
		if(dic == null)
			return;
		
		string domain = string.Empty;
		int code = 0;
		string reason = string.Empty;
		string description = string.Empty;
		
		if(dic.ContainsKey("domain")) {
			domain = (string)dic["domain"];	
		}
		if(dic.ContainsKey("code")) {
			if(dic["code"] is string) {
				code = dic["code"].GetHashCode();
				reason = (string)dic["code"];
			}
			else {
				code = (int)(long)dic["code"];
			}
		}
		if(dic.ContainsKey("description")) {
			description = (string)dic["description"];
		}
		if(dic.ContainsKey("reason")) {
			if((string)dic["reason"] != "") {
				reason = (string)dic["reason"];
			}
		}
		if(FailedError != null) FailedError(domain, code, description, reason);
	}

	private void NicoNicoWillShowView()
	{
		if(WillOpenView != null) WillOpenView();
	}

	private void NicoNicoDidShowView()
	{
		if(OpenedView != null) OpenedView();
	}

	private void NicoNicoWillHideView()
	{
		if(WillCloseView != null) WillCloseView();
	}

	private void NicoNicoDidHideView()
	{
		if(ClosedView != null) ClosedView();
	}
	
	private void NicoNicoWillShowChildView()
	{
		if(WillOpenChildView != null) WillOpenChildView();
	}
	
	private void NicoNicoDidShowChildView()
	{
		if(OpenedChildView != null) OpenedChildView();
	}
	
	private void NicoNicoWillChangeChildView(string json)
	{
		if(json == null)
			return;
		if(json.Length == 0)
			return;
		
		Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
		if(dic == null)
			return;
		
		Rect frame = new Rect();
		frame.x = (float)DoubleOrLongAsDouble(dic["x"]);
		frame.y = (float)DoubleOrLongAsDouble(dic["y"]);
		frame.width = (float)DoubleOrLongAsDouble(dic["width"]);
		frame.height = (float)DoubleOrLongAsDouble(dic["height"]);
		
		if(WillChangeSizeChildView != null) WillChangeSizeChildView(frame);
	}
	
	private void NicoNicoDidChangeChildView(string json)
	{
		if(json == null)
			return;
		if(json.Length == 0)
			return;
		
		Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
		if(dic == null)
			return;
		
		Rect frame = new Rect();
		frame.x = (float)DoubleOrLongAsDouble(dic["x"]);
		frame.y = (float)DoubleOrLongAsDouble(dic["y"]);
		frame.width = (float)DoubleOrLongAsDouble(dic["width"]);
		frame.height = (float)DoubleOrLongAsDouble(dic["height"]);
		
		if(ChangedSizeChildView != null) ChangedSizeChildView(frame);
	}
	
	private void NicoNicoWillHideChildView()
	{
		if(WillCloseChildView != null) WillCloseChildView();
	}
	
	private void NicoNicoDidHideChildView()
	{
		if(ClosedChildView != null) ClosedChildView();
	}
	
	private void NicoNicoDidStartRecording()
	{
		if(StartedRecording != null) StartedRecording();
	}
	
	private void NicoNicoDidFinishRecording()
	{
		if(StoppedRecording != null) StoppedRecording();
	}
	
	private void NicoNicoDidPauseRecording()
	{
		if(PausedRecording != null) PausedRecording();
	}
	
	private void NicoNicoDidResumeRecording()
	{
		if(ResumedRecording != null) ResumedRecording();
	}
	
	private void NicoNicoDidStartUploading()
	{
		if(StartedUploading != null) StartedUploading();
	}
	
	private void NicoNicoDidFinishUploading(string json)
	{
		if(json == null)
			return;
		if(json.Length == 0)
			return;
		
		Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
		if(dic == null)
			return;
		
		string videoId = (string)dic["videoId"];
		string url = (string)dic["url"];
		
		if(FinishedUploading != null) FinishedUploading(videoId, url);
	}
	
	private void NicoNicoDidProgressUploading(string json)
	{
		if(json == null)
			return;
		if(json.Length == 0)
			return;
		
		Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
		if(dic == null)
			return;
	
		if(dic.ContainsKey("progress"))
		{
			float progress = (float)DoubleOrLongAsDouble(dic["progress"]);
			if(ProgressUploading != null) ProgressUploading(progress);
		}
	}
	
	private void NicoNicoCameraDidStartSession()
	{
		if(CameraStartedSession != null) CameraStartedSession();
	}
	
	private void NicoNicoCameraDidStopSession()
	{
		if(CameraStoppedSession != null) CameraStoppedSession();
	}
	
	private void NicoNicoReadyForPublishing(string json)
	{
		if(json == null)
			return;
		if(json.Length == 0)
			return;
		
		NicoNicoPublisher.Program program = new NicoNicoPublisher.Program(json);
		implementation.ReadyForPublishing(program);
		if(ReadyForPublishing != null) ReadyForPublishing(implementation.Publisher);
	}
	
	private void NicoNicoDidStartPublishing()
	{
		if(StartedPublishing != null) StartedPublishing();
		ActivateAudio(true);
		ActivateVideo(true);
	}
	
	private void NicoNicoDidFinishPublishing()
	{
		implementation.FinishPublishing();
		if(StoppedPublishing != null) StoppedPublishing();
		ActivateAudio(false);
		ActivateVideo(false);
	}

	private void NicoNicoDidPausePublishing()
	{
		if(PausedPublishing != null) PausedPublishing();
		ActivateAudio(false);
	}

	private void NicoNicoDidBeginWaitingForPublishing()
	{
		if(BeginWaitingForPublishing != null) BeginWaitingForPublishing();
	}

	private void NicoNicoDidUpdateProgramStatistics(string json)
	{
		if(json == null)
			return;
		if(json.Length == 0)
			return;

		NicoNicoPublisher.Program.Statistics statistics = new NicoNicoPublisher.Program.Statistics(json);
		implementation.UpdateProgramStatistics(statistics);
		if(UpdateProgramStatistics != null) UpdateProgramStatistics(statistics);
	}
	
	private void NicoNicoDidUpdatePublishTimes(string json)
	{
		if(json == null)
			return;
		if(json.Length == 0)
			return;
		
		Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
		if(dic == null)
			return;
		
		float elapsedTime = (float)DoubleOrLongAsDouble(dic["elapsed_time"]);
		float remainingTime = (float)DoubleOrLongAsDouble(dic["remaining_time"]);
		
		if(UpdatePublishTimes != null) UpdatePublishTimes(elapsedTime, remainingTime);
	}
	
	private void NicoNicoDidReceiveCommentInPublishing(string json)
	{
		if(json == null)
			return;
		if(json.Length == 0)
			return;
		
		NicoNicoPublisher.Comment comment = new NicoNicoPublisher.Comment(json);
		if(ReceivedCommentInPublishing != null) ReceivedCommentInPublishing(comment);
	}
	
	private void NicoNicoDidReceiveCommentWhileDisconnectedInPublishing(string json)
	{
		if(json == null)
			return;
		if(json.Length == 0)
			return;
		
		NicoNicoPublisher.Comment comment = new NicoNicoPublisher.Comment(json);
		if(ReceivedCommentWhileDisconnectedInPublishing != null) ReceivedCommentWhileDisconnectedInPublishing(comment);
	}
	
	private void NicoNicoPublisherDidPostBroadcasterComment(string json)
	{
		if(json != null && json.Length >0) {
			NicoNicoDidFailWithError(json);
		}
		else {
			if(PostedBroadcasterComment != null) PostedBroadcasterComment();
		}
	}
	
	private void NicoNicoDidFinishAuthentication(string json)
	{
		if(json == null)
			return;
		if(json.Length == 0)
			return;
		
		Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
		if(dic == null)
			return;
		
		User user = new User(dic);
		if(FinishedAuthentication != null) FinishedAuthentication(user);
	}

	#endregion

	#region Official Wrapping Implementation

	public NicoNicoCamera Camera
	{
		get { return implementation.Camera; }
	}

	public NicoNicoPublisher Publisher
	{
		get { return implementation.Publisher; }
	}

	public int FramesPerSecond
	{
		set { implementation.FramesPerSecond = value; }
		get { return implementation.FramesPerSecond; }
	}
	
	public string Version
	{
		get { return implementation.Version; }
	}
	
	public bool IsEnabled
	{
		get { return implementation.IsEnabled; }
	}
	
	public bool IsViewVisible
	{
		get { return implementation.IsViewVisible; }
	}
	
	public bool IsChildViewVisible
	{
		get { return implementation.IsChildViewVisible; }
	}
	
	public NicoNico.User CurrentUser
	{
		get { return implementation.CurrentUser; }
	}

	public void Authenticate()
	{
		implementation.Authenticate();
	}
	
	public void DestroySession()
	{
		implementation.DestroySession();
	}

	public void StartRecording()
	{
		implementation.StartRecording();
	}
	
	public void StopRecording()
	{
		implementation.StopRecording();
	}
	
	public void PauseRecording()
	{
		implementation.PauseRecording();
	}
	
	public void ResumeRecording()
	{
		implementation.ResumeRecording();
	}
	
	public bool IsRecording
	{
		get { return implementation.IsRecording(); }
	}
	
	public bool HasRecordedMovie
	{
		get { return implementation.HasRecordedMovie(); }
	}
	
	public bool IsUploading
	{
		get { return implementation.IsUploading(); }
	}

	public enum VideoCategory {
		Music,			// 音楽
		Entertaiment,	// エンターテイメント
		Anime,			// アニメ
		Game,			// ゲーム
		Radio,			// ラジオ
		Sport,			// スポーツ
		Science,		// 科学
		Cooking,		// 料理
		Politics,		// 政治
		Animal,			// 動物
		History,		// 歴史
		Nature,			// 自然
		Lecture,		// 講演
		Play,			// 演奏してみた
		Sing,			// 歌ってみた
		Dance,			// 踊ってみた
		Draw,			// 描いてみた
		NicoTech,		// ニコニコ技術部
		IdolMaster,		// アイドルマスター
		Toho,			// 東方
		Vocaloid,		// ボーカロイド
		Are,			// あれ
		Diary,			// 日記
		Other,			// その他
		NicoNicoIndies,	// インディーズ
		
		Travel,			// 旅
		Drive,			// ドライブ
		Handcraft,		// ハンドメイド
		Make,			// 作ってみた
		
		R18
	}

	public bool ShowUploadView(
		VideoCategory category = VideoCategory.Game,
		string title = "",
		string description = "",
		List<string> editableTags = null,
		List<string> uneditableTags = null)
	{
		return implementation.ShowUploadView(category, title, description, editableTags, uneditableTags);
	}
	
	public bool ShowPublishView(
		string title = "",
		string description = "",
		List<string> uneditableTags = null)
	{
		return implementation.ShowPublishView(title, description, uneditableTags);
	}
	
	public bool ShowPublishMenu()
	{
		return implementation.ShowPublishMenu();
	}
	
	public bool ShowPortalView(
		List<string> pickupContents = null,
		string title = "",
		string description = "",
		List<string> uneditableTags = null)
	{
		return implementation.ShowPortalView(pickupContents, title, description, uneditableTags);
	}

	#region Official Wrapping NG method
	
	[Obsolete("use method IsEnabled instead")]
	public bool IsSupported
	{
		get { return implementation.IsEnabled; }
	}
	
	[Obsolete("use method Camera.StartSession instead")]
	public void CameraStartSession()
	{
		implementation.Camera.StartSession();
	}
	
	[Obsolete("use method Camera.StopSession instead")]
	public void CameraStopSession()
	{
		implementation.Camera.StopSession();
	}
	
	[Obsolete("use method Camera.IsRunning instead")]
	public bool CameraIsRunning()
	{
		return implementation.Camera.IsRunning;
	}
	
	[Obsolete("use method Camera.IsRecording instead")]
	public bool CameraIsRecording()
	{
		return implementation.Camera.IsRecording;
	}
	
	[Obsolete("use method Camera.IsAudioOnly instead")]
	public bool CameraIsAudioOnly()
	{
		return implementation.Camera.IsAudioOnly;
	}
	
	[Obsolete("use method Camera.IsAudioOnly instead")]
	public void CameraSetAudioOnly(bool audioOnly)
	{
		implementation.Camera.IsAudioOnly = audioOnly;
	}
	
	[Obsolete("use method Camera.IsPreviewVisible instead")]
	public bool CameraIsPreviewVisible()
	{
		return implementation.Camera.IsPreviewVisible;
	}
	
	[Obsolete("use method Camera.IsPreviewVisible instead")]
	public void CameraSetPreviewVisible(bool visible)
	{
		implementation.Camera.IsPreviewVisible = visible;
	}
	
	[Obsolete("use method Camera.PreviewGravity instead")]
	public NicoNicoCamera.PreviewGravity CameraGetPreviewGravity()
	{
		return implementation.Camera.CameraPreviewGravity;
	}
	
	[Obsolete("use method Camera.PreviewGravity instead")]
	public void CameraSetPreviewGravity(NicoNicoCamera.PreviewGravity gravity)
	{
		implementation.Camera.CameraPreviewGravity = gravity;
	}
	
	[Obsolete("use method Camera.PreviewRect instead")]
	public float CameraGetPreviewPositionX()
	{
		return implementation.Camera.PreviewPositionX;
	}
	
	[Obsolete("use method Camera.PreviewRect instead")]
	public void CameraSetPreviewPositionX(float x)
	{
		implementation.Camera.PreviewPositionX = x;
	}
	
	[Obsolete("use method Camera.PreviewRect instead")]
	public float CameraGetPreviewPositionY()
	{
		return implementation.Camera.PreviewPositionY;
	}
	
	[Obsolete("use method Camera.PreviewRect instead")]
	public void CameraSetPreviewPositionY(float y)
	{
		implementation.Camera.PreviewPositionY = y;
	}
	
	[Obsolete("use method Camera.PreviewRect instead")]
	public float CameraGetPreviewWidth()
	{
		return implementation.Camera.PreviewWidth;
	}
	
	[Obsolete("use method Camera.PreviewRect instead")]
	public void CameraSetPreviewWidth(float width)
	{
		implementation.Camera.PreviewWidth = width;
	}
	
	[Obsolete("use method Camera.PreviewRect instead")]
	public float CameraGetPreviewHeight()
	{
		return implementation.Camera.PreviewHeight;
	}
	
	[Obsolete("use method Camera.PreviewRect instead")]
	public void CameraSetPreviewHeight(float height)
	{
		implementation.Camera.PreviewHeight = height;
	}
	
	[Obsolete("use method Camera.PreviewBorderWidth instead")]
	public float CameraGetPreviewBorderWidth()
	{
		return implementation.Camera.PreviewBorderWidth;
	}
	
	[Obsolete("use method Camera.PreviewBorderWidth instead")]
	public void CameraSetPreviewBorderWidth(float width)
	{
		implementation.Camera.PreviewBorderWidth = width;
	}
	
	[Obsolete("use method Camera.PreviewBorderColor instead")]
	public void CameraSetPreviewBorderColor(float red, float green, float blue, float alpha)
	{
		implementation.Camera.PreviewBorderColor = new Color(red, green, blue, alpha);
	}

	[Obsolete("use method Camera.PreviewMargin instead")]
	public float CameraGetPreviewMargin()
	{
		return implementation.Camera.PreviewMargin;
	}
	
	[Obsolete("use method Camera.PreviewMargin instead")]
	public void CameraSetPreviewMargin(float margin)
	{
		implementation.Camera.PreviewMargin = margin;
	}
	
	[Obsolete("use method Camera.IsVideoRecordingSupported instead")]
	public bool CameraIsVideoRecordingSupported()
	{
		return implementation.Camera.IsVideoRecordingSupported;
	}
	
	[Obsolete("use method Camera.IsAudioRecordingSupported instead")]
	public bool CameraIsAudioRecordingSupported()
	{
		return implementation.Camera.IsAudioRecordingSupported;
	}

	[Obsolete("use method Camera.CheckCameraRecordingPermission instead")]
	public bool CameraIsAudioCheckRecordingPermission()
	{
		return implementation.Camera.CheckCameraRecordingPermission();
	}

	[Obsolete("use method Camera.MicrophoneGain instead")]
	public float CameraGetMicrophoneGain()
	{
		return implementation.Camera.MicrophoneGain;
	}
	
	[Obsolete("use method Camera.MicrophoneGain instead")]
	public void CameraSetMicrophoneGain(float gain)
	{
		implementation.Camera.MicrophoneGain = gain;
	}

	#endregion

	#endregion
	
	#region Private
	private double DoubleOrLongAsDouble(object value)
	{
		if(value is double) {
			return (double)value;
		}
		else if(value is long) {
			return (long)value;
		}
		return 0.0;
	}
	#endregion
}
