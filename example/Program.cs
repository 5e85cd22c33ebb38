// The start: plays the engine and a game around NicoNico. It brings NicoNico up as a scene would, prints every
// event with its arguments, and calls NicoNico's public surface from typed lines, one frame after each line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

static class Example
{
	static void Main(string[] args)
	{
		// Parsing and printing then use a dot for decimals on any machine, so
		// "Camera.MicrophoneGain 0.5" reads as one half through Convert.ChangeType.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		var gameObject = new GameObject("NicoNico");
		// The object stays inactive while the component is added, so Awake waits until the keys
		// are set; SetActive(true) then wakes it.
		gameObject.SetActive(false);
		var nico = gameObject.AddComponent<NicoNico>();
		nico.clientId = args.Length > 0 ? args[0] : "";
		nico.clientSecret = args.Length > 1 ? args[1] : "";
		gameObject.SetActive(true);
		Console.WriteLine($"IsEnabled {nico.IsEnabled}, Version {nico.Version}");

		foreach (EventInfo e in typeof(NicoNico).GetEvents())
		{
			// This builds one parameter expression per argument of the event's delegate. The
			// lambda made from them passes the event name, the parameter names and the boxed
			// arguments to Print, so one handler shape serves every event.
			var parameters = e.EventHandlerType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
			var call = Expression.Call(typeof(Example).GetMethod(nameof(Print), BindingFlags.Static | BindingFlags.NonPublic),
				Expression.Constant(e.Name), Expression.Constant(parameters.Select(p => p.Name).ToArray()),
				Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
			e.AddEventHandler(nico, Expression.Lambda(e.EventHandlerType, call, parameters).Compile());
		}

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// A double-quoted span stays one word with its quotes removed: ShowPublishView "Night
			// run" live gives three words.
			string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
			try
			{
				if (words.Length > 0) Run(nico, words);
			}
			catch (Exception e)
			{
				Console.WriteLine($"{words[0]} failed: {e.Message}");
			}
			// Every line, blank or failed, is followed by one frame, which runs Start, Update and
			// the coroutines.
			Host.Frame();
		}
		Host.Quit();
	}

	// "resize W H", "background", "foreground"; else a member of NicoNico (Camera.X and Publisher.X reach those):
	// a method with its arguments, or a property, read or set.
	static void Run(NicoNico nico, string[] words)
	{
		switch (words[0])
		{
			case "resize": Screen.SetResolution(int.Parse(words[1]), int.Parse(words[2]), true); return;
			case "background": Host.Pause(true); return;
			case "foreground": Host.Pause(false); return;
		}
		object target = nico;
		string[] path = words[0].Split('.');
		// Each dotted prefix is a property walked from nico, so Camera.PreviewWidth reaches the
		// camera wrapper; a null step such as an empty Publisher stops with its own name.
		foreach (string part in path.Take(path.Length - 1))
			target = target.GetType().GetProperty(part).GetValue(target) ?? throw new InvalidOperationException(part + " is null");
		string name = path.Last();
		PropertyInfo property = target.GetType().GetProperty(name);
		if (property != null)
		{
			// With a second word the property is set first; either way it is then read back and
			// printed.
			if (words.Length > 1) property.SetValue(target, Parse(words[1], property.PropertyType));
			Console.WriteLine($"{words[0]} = {Show(property.GetValue(target))}");
			return;
		}
		MethodInfo method = target.GetType().GetMethod(name) ?? throw new MissingMethodException("no such command");
		// Words after the first fill the parameters in order. Missing trailing ones take their
		// declared defaults, and extra words are ignored.
		object[] values = method.GetParameters().Select((p, i) => i + 1 < words.Length ? Parse(words[i + 1], p.ParameterType) : p.DefaultValue).ToArray();
		// DoNotWrapExceptions lets the catch in Main print the method's own message rather than
		// that of a TargetInvocationException.
		object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
		if (method.ReturnType != typeof(void)) Console.WriteLine($"{words[0]} -> {Show(result)}");
	}

	static object Parse(string word, Type type)
	{
		if (type.IsEnum) return Enum.Parse(type, word);
		if (type == typeof(List<string>)) return word.Split(',').ToList();
		return Convert.ChangeType(word, type);
	}

	static void Print(string name, string[] names, object[] values)
	{
		Console.WriteLine(name + string.Concat(names.Select((n, i) => $" {n}={Show(values[i])}")));
	}

	static string Show(object value)
	{
		if (value == null) return "null";
		Type type = value.GetType();
		// Strings are tested first because they are also IEnumerable. Other objects print their
		// public fields, such as Number and Text of a comment.
		if (value is string || type.IsPrimitive || type.IsEnum) return value.ToString();
		if (value is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
		return "{" + string.Join(", ", type.GetFields().Select(f => $"{f.Name}={Show(f.GetValue(value))}")) + "}";
	}
}
