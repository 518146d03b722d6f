// Stand-in for Unity's Mecanim Animator (Unity 4.6): keeps parameters and the current state per layer; state changes come
// from Play/CrossFade and from a plain controller file Resources/Animators/<controller name>.txt (see Controller below).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object { }

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public struct AnimationInfo
	{
		public AnimationClip clip;
		public float weight;
	}

	public struct AnimatorStateInfo
	{
		internal int fullHash, shortHash;
		internal float time;
		public int nameHash => fullHash;
		public float normalizedTime => time;
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h != 0 && (h == fullHash || h == shortHash); }
	}

	public class Animator : Behaviour
	{
		// One transition: enter State when Param takes Value ("trigger" = on SetTrigger), or, with Param "after",
		// when the state named by Value has played once through.
		class Rule { public string state, param, value; public int hash; public List<KeyValuePair<int, string>> also = new List<KeyValuePair<int, string>>(); }
		class Layer { public string name, state; public float start, norm; public AnimationClip clip; }

		static readonly uint[] crc = MakeCrc();
		static uint[] MakeCrc() { var t = new uint[256]; for (uint i = 0; i < 256; i++) { uint c = i; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[i] = c; } return t; }

		// Unity's hash: CRC-32 of the UTF-8 name.
		public static int StringToHash(string name)
		{
			if (name == null) return 0;
			uint c = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name)) c = crc[(c ^ b) & 0xFF] ^ (c >> 8);
			return (int)~c;
		}

		readonly Dictionary<int, object> prms = new Dictionary<int, object>();
		readonly List<Layer> layers = new List<Layer>();
		List<Rule> rules = new List<Rule>();
		Dictionary<string, List<string[]>> events = new Dictionary<string, List<string[]>>();
		RuntimeAnimatorController controller;
		float spd = 1f;

		public RuntimeAnimatorController runtimeAnimatorController { get => controller; set { controller = value; if (value != null) LoadController(value.name); } }
		public float speed { get => spd; set { foreach (var l in layers) Rebase(l); spd = value; } }

		static float Now => Time.time;
		Layer L(int i)
		{
			if (i < 0) i = 0;
			while (layers.Count <= i) layers.Add(new Layer { name = layers.Count == 0 ? "Base Layer" : "Layer " + layers.Count, start = Now });
			return layers[i];
		}
		void Rebase(Layer l) { l.norm = Norm(l); l.start = Now; }
		float Norm(Layer l) => l.norm + (Now - l.start) * spd / (l.clip != null ? l.clip.length : 1f);

		// Controller file (one rule a line, '#' starts a comment):
		//   start <FullStateName>                  the state layer 0 starts in
		//   layer <index> <LayerName>              names a layer (layer 0 is "Base Layer")
		//   <FullStateName> <= <param> <value>     value: true/false, a number, or "trigger"
		//   <FullStateName> <= after <FullStateName>   when that state has played once (1 s a loop)
		//   <FullStateName> <= <param> <value> & <param2> <value2>   also needs the other parameters' current values
		//   <FullStateName> => <Method> [<string>]    a clip event: entering the state sends Method to the object
		public void LoadController(string controllerName)
		{
			rules = new List<Rule>(); events = new Dictionary<string, List<string[]>>();
			var asset = Resources.Load<TextAsset>("Animators/" + controllerName);
			if (asset == null) return;
			foreach (var raw in asset.text.Split('\n'))
			{
				string line = raw.Trim(); int c = line.IndexOf('#'); if (c >= 0) line = line.Substring(0, c).Trim();
				if (line.Length == 0) continue;
				if (line.StartsWith("start ")) { SetState(L(0), line.Substring(6).Trim()); continue; }
				if (line.StartsWith("layer ")) { var p = line.Substring(6).Trim().Split(new[] { ' ' }, 2); L(int.Parse(p[0])).name = p[1].Trim(); continue; }
				int call = line.IndexOf("=>");
				if (call >= 0)
				{
					string st = line.Substring(0, call).Trim();
					if (!events.ContainsKey(st)) events[st] = new List<string[]>();
					events[st].Add(line.Substring(call + 2).Trim().Split(new[] { ' ' }, 2));
					continue;
				}
				int arrow = line.IndexOf("<="); if (arrow < 0) continue;
				string[] conds = line.Substring(arrow + 2).Split('&');
				string rest = conds[0].Trim(); int sp = rest.IndexOf(' ');
				var r = new Rule { state = line.Substring(0, arrow).Trim(), param = sp < 0 ? rest : rest.Substring(0, sp), value = sp < 0 ? "trigger" : rest.Substring(sp + 1).Trim() };
				r.hash = StringToHash(r.param);
				for (int k = 1; k < conds.Length; k++) { var q = conds[k].Trim().Split(' '); r.also.Add(new KeyValuePair<int, string>(StringToHash(q[0]), q[1])); }
				rules.Add(r);
			}
		}

		string Full(string state, int layer)
		{
			if (state.IndexOf('.') >= 0) return state;
			return L(layer).name + "." + state;
		}
		void SetState(Layer l, string full, float normalizedTime = 0f)
		{
			string shortName = full.Substring(full.LastIndexOf('.') + 1);
			l.state = full; l.start = Now; l.norm = normalizedTime;
			// The clip is new, named after the short state name and 1 s long, so Norm grows by 1
			// per second at speed 1; in Unity the state's real clip length sets this pace. For
			// example, with speed 2, Norm reaches 1 after 0.5 s.
			l.clip = new AnimationClip { name = shortName };
			if (events.TryGetValue(full, out var calls))
				foreach (var e in calls) { if (e.Length > 1) gameObject.SendMessage(e[0], e[1]); else gameObject.SendMessage(e[0]); }
		}
		int LayerOf(string full)
		{
			for (int i = 1; i < layers.Count; i++) if (full.StartsWith(layers[i].name + ".")) return i;
			return 0;
		}
		void Enter(string full) { var l = L(LayerOf(full)); if (l.state != full) SetState(l, full); }
		void Advance()
		{
			for (int guard = 0; guard < 8; guard++)
			{
				bool moved = false;
				foreach (var l in layers)
					foreach (var r in rules)
						if (r.param == "after" && r.value == l.state && l.state != r.state && Norm(l) >= 1f)
						{
							float end = l.start + (1f - l.norm) * (l.clip != null ? l.clip.length : 1f) / (spd == 0 ? 1 : spd);
							SetState(l, r.state); l.start = Math.Min(end, Now); moved = true; break;
						}
				if (!moved) return;
			}
		}
		/// <summary>
		/// Transitions are checked only when a parameter is set, and only if its value changed,
		/// except for triggers. The first matching rule in file order wins, whatever the current
		/// state, so every rule acts like an Any State transition; Unity instead evaluates the
		/// current state's transitions every frame.
		/// </summary>
		void Changed(int hash, string value, bool changed)
		{
			Advance();
			foreach (var r in rules)
				if (r.hash == hash && (value == "trigger" ? r.value == "trigger" : changed && Same(r.value, value)) && Holds(r))
				{
					if (value == "trigger") prms[hash] = false;
					Enter(r.state);
					return;
				}
		}
		bool Holds(Rule r)
		{
			foreach (var c in r.also)
			{
				prms.TryGetValue(c.Key, out var v);
				string now = v == null ? (c.Value == "false" ? "false" : "0") : v is bool b ? (b ? "true" : "false") : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
				if (!Same(c.Value, now)) return false;
			}
			return true;
		}
		static bool Same(string a, string b)
		{
			var inv = System.Globalization.CultureInfo.InvariantCulture;
			if (double.TryParse(a, System.Globalization.NumberStyles.Float, inv, out var x) && double.TryParse(b, System.Globalization.NumberStyles.Float, inv, out var y)) return Math.Abs(x - y) < 1e-4;
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}
		void Set(int hash, object v, string text)
		{
			prms.TryGetValue(hash, out var old);
			prms[hash] = v;
			Changed(hash, text, old == null ? !IsDefault(v) : !old.Equals(v));
		}
		static bool IsDefault(object v) => v is bool b ? !b : v is int i ? i == 0 : v is float f && f == 0f;
		T Get<T>(int hash) => prms.TryGetValue(hash, out var v) && v is T t ? t : default(T);

		public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
		public void SetBool(int id, bool value) => Set(id, value, value ? "true" : "false");
		public bool GetBool(string name) => GetBool(StringToHash(name));
		public bool GetBool(int id) => Get<bool>(id);
		public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
		public void SetInteger(int id, int value) => Set(id, value, value.ToString());
		public int GetInteger(string name) => GetInteger(StringToHash(name));
		public int GetInteger(int id) => Get<int>(id);
		public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
		public void SetFloat(int id, float value) => Set(id, value, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		public float GetFloat(string name) => GetFloat(StringToHash(name));
		public float GetFloat(int id) => Get<float>(id);
		public void SetTrigger(string name) => SetTrigger(StringToHash(name));
		public void SetTrigger(int id) { prms[id] = true; Changed(id, "trigger", true); }

		/// <summary>
		/// The weight is ignored, and only the layer is created; in Unity it sets how strongly that
		/// layer blends over the layers below it.
		/// </summary>
		public void SetLayerWeight(int layer, float weight) => L(layer);

		public void Play(string stateName) => Play(stateName, -1, 0f);
		public void Play(string stateName, int layer, float normalizedTime = 0f)
		{
			string full = Full(stateName, layer);
			SetState(L(layer < 0 ? LayerOf(full) : layer), full, float.IsInfinity(normalizedTime) ? 0f : normalizedTime);
		}
		/// <summary>
		/// transitionDuration is ignored and the state changes at once; Unity blends from the old
		/// state to the new one over that duration.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime = 0f) => Play(stateName, layer, normalizedTime);

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			Advance();
			var l = L(layer);
			if (l.state == null) return new AnimatorStateInfo();
			string full = l.state;
			return new AnimatorStateInfo { fullHash = StringToHash(full), shortHash = StringToHash(full.Substring(full.LastIndexOf('.') + 1)), time = Norm(l) };
		}
		// Transitions are instant, so there is never a next state.
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) => default(AnimatorStateInfo);
		public AnimationInfo[] GetCurrentAnimationClipState(int layer)
		{
			Advance(); var l = L(layer);
			return l.clip == null ? new AnimationInfo[0] : new[] { new AnimationInfo { clip = l.clip, weight = 1f } };
		}
		public AnimationInfo[] GetNextAnimationClipState(int layer) => new AnimationInfo[0];
	}
}
