using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// A fresh start of the game in this process: the game's statics as at launch, the engine emptied, and
	/// the player's own runner over a PlayerPrefs file of the test's own. Restart keeps that file.
	/// </summary>
	public sealed class Session : IDisposable
	{
		readonly StringWriter output = new StringWriter();
		public readonly Runner Runner;
		public readonly string PrefsFile;
		int read;

		public Session(string prefsFile = null, bool start = true)
		{
			PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
			ResetStatics(typeof(S).Assembly);
			ResetStatics(typeof(GA).Assembly);
			Engine.Reset();
			Engine.LogWriter = TextWriter.Null;
			Runner = new Runner(output, PrefsFile, 1);
			if (start) Runner.Start();
		}

		/// <summary>Runs the commands and returns what they printed.</summary>
		public string Run(params string[] commands)
		{
			foreach (string command in commands) Runner.Execute(command);
			string all = output.ToString(), added = all.Substring(read);
			read = all.Length;
			return added;
		}

		/// <summary>The one line of what was printed that starts so.</summary>
		public static string Line(string shown, string start) { return shown.Split('\n').Single(line => line.StartsWith(start)).Trim(); }

		/// <summary>Everything printed since the start.</summary>
		public string All { get { return output.ToString(); } }

		public Session Restart() { return new Session(PrefsFile); }

		public void Dispose() { }

		static readonly Dictionary<FieldInfo, object> launch = new Dictionary<FieldInfo, object>();

		/// <summary>Puts every static field of an assembly back to its value at launch (kept from the first call).</summary>
		static void ResetStatics(Assembly assembly)
		{
			foreach (Type type in assembly.GetTypes())
			{
				if (type.ContainsGenericParameters) continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsInitOnly) continue;
					object value;
					if (!launch.TryGetValue(f, out value)) launch[f] = value = Copy(f.GetValue(null));
					f.SetValue(null, Copy(value));
				}
			}
		}

		static object Copy(object value)
		{
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; array.Rank == 1 && i < copy.Length; i++) copy.SetValue(Copy(array.GetValue(i)), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Copy(item));
				return copy;
			}
			Hashtable table = value as Hashtable;
			if (table != null)
			{
				Hashtable copy = new Hashtable();
				foreach (DictionaryEntry e in table) copy[e.Key] = Copy(e.Value);
				return copy;
			}
			return value;
		}
	}
}
