/*
 * Builds a DOTween Sequence from inspector-set Keyframe entries and wraps its playback methods.
 * Animation keyframes find a Tweener-returning extension method by name through Reflector and pass
 * it a value decoded by Serializer. Delay keyframes add intervals, and callback keyframes call a
 * named method on Target. Create runs in Start, and each playback method only logs a warning while
 * Sequence is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;

namespace QuasaTo.Control
{
	public class Control : MonoBehaviour
	{
		public List<Keyframe> Keyframes;
		public int Loops = 1;
		public bool DrawKeyframes = true;
		public Sequence Sequence;
		public bool AutoStart;
		public LoopType LoopType;
		public bool DrawSettings;
		public bool DrawMethods;

		protected void Start()
		{
			Create();
		}

		public void Create()
		{
			// With auto-kill off, the sequence survives completion, so Restart, Rewind and Goto
			// still work afterwards.
			Sequence = DOTween.Sequence().SetAutoKill(false).SetLoops(Loops, LoopType);

			for (int i = 0; i < Keyframes.Count; i++)
			{
				Keyframe keyframe = Keyframes[i];

				switch (keyframe.Type)
				{
					case KeyframeType.Animation:

						// Each failed check skips only this keyframe with a warning; the loop
						// continues with the rest.
						if (!keyframe.Target)
						{
							Debug.LogWarning("Control: No target selected.", this);
							break;
						}

						if (keyframe.Target is GameObject)
						{
							Debug.LogWarning("Control: No component selected.", this);
							break;
						}

						if (string.IsNullOrEmpty(keyframe.Extension))
						{
							Debug.LogWarning("Control: No extension selected.", this);
							break;
						}

						// Calls the matched extension statically as (target, decoded Value,
						// Duration), then applies the speed-based, relative and easing settings to
						// the returned Tweener.
						Tweener t = ((Tweener)Reflector.GetExtensionMethod(keyframe.Target.GetType().GetExtensionMethods(), keyframe.Extension).Invoke(null, new[]{keyframe.Target, Serializer.Deserialize(keyframe.Value), keyframe.Duration})).SetSpeedBased(keyframe.IsSpeedBased).SetRelative(keyframe.IsRelative).SetEase(keyframe.Easing);

						// The default Position of -1 appends after the existing content. A value
						// of 0 or more inserts at that absolute time, overlapping whatever plays
						// there.
						if (keyframe.Position < 0f)
							Sequence.Append(t);
						else
							Sequence.Insert(keyframe.Position, t);

						break;

					case KeyframeType.Delay:
						Sequence.AppendInterval(keyframe.Delay);
						break;

					case KeyframeType.Callback:

						if (keyframe.Parameters.Length == 0)
						{
                            // The delegate is bound while the sequence is built, so a bad method
                            // name fails in Create rather than at playback.
                            Action action = (Action)Delegate.CreateDelegate(typeof(Action), keyframe.Target, keyframe.Extension);
							Sequence.AppendCallback(() =>action());
						}
						else
						{
							bool canSerialize = true;
							// One parameter with an unknown marker skips the whole keyframe.
							keyframe.Parameters.ToList().ForEach(p => canSerialize = canSerialize && Serializer.CanSerialize(p));

							if (!canSerialize)
							{
								Debug.LogWarning("Control: This parameter type is unsupported.", this);
								break;
							}

							// The overload is picked by the types named in each parameter's
							// marker. The values are decoded once here, so every playback passes
							// the same objects.
							var method = keyframe.Target.GetType().GetMethod(keyframe.Extension, BindingFlags.Public | BindingFlags.Instance, null, keyframe.Parameters.Select(p => Serializer.GetType(p)).ToArray(), null);
							var parameters = keyframe.Parameters.Select(p => Serializer.Deserialize(p)).ToArray();
							var target = keyframe.Target;
							Sequence.AppendCallback(() => method.Invoke(target, parameters));
						}

						break;
				}
			}

			// Without AutoStart the sequence is built paused and waits for Play or another
			// playback call.
			if (AutoStart)
				Sequence.Play();
			else
				Sequence.Pause();
		}

		public void Play()
		{
			if (Sequence == null)
			{
				Debug.LogWarning("Control: Sequence hasn't been initialized.", this);
				return;
			}

			Sequence.Play();
		}

		public void Pause()
		{
			if (Sequence == null)
			{
				Debug.LogWarning("Control: Sequence hasn't been initialized.", this);
				return;
			}

			Sequence.Pause();
		}

		public void TogglePause()
		{
			if (Sequence == null)
			{
				Debug.LogWarning("Control: Sequence hasn't been initialized.", this);
				return;
			}

			Sequence.TogglePause();
		}

		public void Rewind(bool includeDelay = true)
		{
			if (Sequence == null)
			{
				Debug.LogWarning("Control: Sequence hasn't been initialized.", this);
				return;
			}

			Sequence.Rewind(includeDelay);
		}

		public void Restart(bool includeDelay = true)
		{
			if (Sequence == null)
			{
				Debug.LogWarning("Control: Sequence hasn't been initialized.", this);
				return;
			}

			Sequence.Restart(includeDelay);
		}

		public void Flip()
		{
			if (Sequence == null)
			{
				Debug.LogWarning("Control: Sequence hasn't been initialized.", this);
				return;
			}

			Sequence.Flip();
		}

		public void PlayForward()
		{
			if (Sequence == null)
			{
				Debug.LogWarning("Control: Sequence hasn't been initialized.", this);
				return;
			}

			Sequence.PlayForward();
		}

		public void PlayBackwards()
		{
			if (Sequence == null)
			{
				Debug.LogWarning("Control: Sequence hasn't been initialized.", this);
				return;
			}

			Sequence.PlayBackwards();
		}

		public void Complete()
		{
			if (Sequence == null)
			{
				Debug.LogWarning("Control: Sequence hasn't been initialized.", this);
				return;
			}

			Sequence.Complete();
		}

		public void Goto(float to, bool andPlay = false)
		{
			if (Sequence == null)
			{
				Debug.LogWarning("Control: Sequence hasn't been initialized.", this);
				return;
			}

			Sequence.Goto(to, andPlay);
		}
		public void Kill()
		{
			if (Sequence == null)
			{
				Debug.LogWarning("Control: Sequence hasn't been initialized.", this);
				return;
			}

			Sequence.Kill();
		}
	}

	[Serializable]
	public class Keyframe
	{
		public KeyframeType Type;
		public UnityEngine.Object Target;
		public bool IsVisible = true;
		public string Extension = string.Empty;
		public Ease Easing;
		public string Value = string.Empty;
		public float Duration = 1f;
		public float Position = -1f;
		public bool IsRelative;
		public bool IsSpeedBased;
		public float Delay;
		public string[] Parameters;

		/// <summary>
		/// The copy gets its own Parameters array, but Target stays a shared reference.
		/// </summary>
		public Keyframe Clone()
		{
			Keyframe keyframe = (Keyframe)MemberwiseClone();
			keyframe.Parameters = keyframe.Parameters.ToArray();
			return keyframe;
		}
	}

	public static class Reflector
	{
		/// <summary>
		/// Returns the first method with that name, or null when none matches; same-name overloads
		/// aren't told apart.
		/// </summary>
		public static MethodInfo GetExtensionMethod(this IEnumerable<MethodInfo> methods, string name)
		{
			return methods.FirstOrDefault(method => method.Name == name);
		}

		public static IEnumerable<MethodInfo> GetExtensionMethods(this Type extendedType)
		{
			// Scans sealed, non-generic, top-level types in the assembly holding
			// ShortcutExtensions for extension methods shaped (extendedType, any, float) that
			// return Tweener. The first parameter must equal the type exactly, so extensions
			// declared on a base class don't match.
			return typeof(ShortcutExtensions).Assembly
				.GetTypes()
				.Where(type => type.IsSealed && !type.IsGenericType && !type.IsNested)
				.SelectMany(type => type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic), (type, method) => new {type, method})
				.Where(a => a.method.IsDefined(typeof(ExtensionAttribute), false))
				.Where(a => a.method.GetParameters().Length == 3)
				.Where(a => a.method.GetParameters()[0].ParameterType == extendedType)
				.Where(a => a.method.GetParameters()[2].ParameterType == typeof(float))
				.Where(a => a.method.ReturnParameter != null && a.method.ReturnParameter.ParameterType == typeof(Tweener))
				.Select(a => a.method);
		}
	}

	public static class Serializer
	{
		/// <summary>
		/// Maps the marker before the first semicolon to the type used to decode the value. The
		/// keys are the Type.Name strings that Serialize writes.
		/// </summary>
		private static readonly Dictionary<string, Type> Markers = new Dictionary<string, Type>()
		{
			{"Int32", typeof(int)},
			{"Single", typeof(float)}, 
			{"Double", typeof(double)}, 
			{"String", typeof(string)}, 
			{"Vector2", typeof(Vector2)}, 
			{"Vector3", typeof(Vector3)}, 
			{"Vector4", typeof(Vector4)}, 
			{"Color", typeof(Color)}, 
			{"Boolean", typeof(bool)}, 
		};

		/// <summary>
		/// Produces "TypeName;&lt;xml&gt;". Only types listed in Markers can be read back.
		/// </summary>
		public static string Serialize(object value)
		{
			using (var writer = new System.IO.StringWriter())
			{
				var type = value.GetType();
				var serializer = new System.Xml.Serialization.XmlSerializer(type);
				serializer.Serialize(writer, value);
				return type.Name + ";" + writer.ToString();
			}
		}


		public static object Deserialize(string value)
		{
			if (string.IsNullOrEmpty(value))
				return null;

			// Splitting into at most two parts keeps any semicolons inside the XML in the second
			// part.
			string[] parts = value.Split(new[] {';'}, 2);

			using (var reader = new System.IO.StringReader(parts[1]))
			using (var xmlReader = System.Xml.XmlReader.Create(reader, new System.Xml.XmlReaderSettings { XmlResolver = null }))
			{
				var serializer = new System.Xml.Serialization.XmlSerializer(Markers[parts[0]]);
				return serializer.Deserialize(xmlReader);
			}
		}

		public static bool CanSerialize(object value)
		{
			return Markers.ContainsValue(value.GetType());
		}

		public static bool CanSerialize(string value)
		{
			// Checks only the text before the first semicolon, so a bare "Int32" with no XML also
			// passes.
			return Markers.ContainsKey(value.Split(';')[0]);
		}

		public static Type GetType(string value)
		{
			return Markers[value.Split(';')[0]];
		}

		/// <summary>
		/// Returns null when there is no semicolon at all, unlike GetType and CanSerialize.
		/// </summary>
		public static string GetMarker(string value)
		{
			string[] s = value.Split(';');
			return s.Length >= 2 ? s[0] : null;
		}
	}
}
