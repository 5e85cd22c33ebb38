/*
 * Holds the current live program and forwards start, pause, stop and broadcaster comments to a
 * Java publisher object by method name. Program, Statistics and Comment each build themselves from
 * one JSON object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using NicoNicoMiniJSON;

public class NicoNicoPublisher
{
	// NicoNico live program
	public class Program
	{
		public class Statistics
		{
			public int ViewerCount;
			public int CommentCount;

			public Statistics(string json)
			{
				Dictionary<string, object> dictionary = Json.Deserialize(json) as Dictionary<string, object>;
				// The cast unboxes a long, which is what the JSON reader gives for a whole number.
				// A missing key or a non-integer value throws, and a value beyond int range keeps
				// only its low 32 bits.
				ViewerCount = (int)(long)dictionary["viewer_count"];
				CommentCount = (int)(long)dictionary["comment_count"];
			}
		}

		public string ProgramId;
		public string Title;
		public string Description;
		public List<string> Tags;
		/// <summary>
		/// This stays null until the back end sets it from a statistics update.
		/// </summary>
		public Statistics LatestStatistics;

		public Program(string json)
		{
			Dictionary<string, object> dictionary = Json.Deserialize(json) as Dictionary<string, object>;
			ProgramId = (string)dictionary["program_id"];
			Title = (string)dictionary["title"];
			Description = (string)dictionary["description"];
			// Tags must be an array of strings; a non-string item throws when ToList runs the
			// cast.
			Tags = ((List<object>)dictionary["tags"]).Cast<string>().ToList();
		}
	}

	public class Comment
	{
		public int Number;
		public string Text;

		public Comment(string json)
		{
			Dictionary<string, object> dictionary = Json.Deserialize(json) as Dictionary<string, object>;
			Number = (int)(long)dictionary["number"];
			Text = (string)dictionary["text"];
		}
	}

	public Program CurrentProgram;
	private AndroidJavaObject publisher;

	public NicoNicoPublisher(AndroidJavaObject publisher, Program program)
	{
		this.publisher = publisher;
		CurrentProgram = program;
	}

	public void StartPublishing() { publisher.Call("startPublishing"); }
	public void PausePublishing() { publisher.Call("pausePublishing"); }
	public void StopPublishing() { publisher.Call("stopPublishing"); }

	public void PostBroadcasterComment(string text)
	{
		publisher.Call("postBroadcasterComment", text);
	}
}
