// Stand-in for DOTween (Demigiant, DG.Tweening): the DOScale/DOShakeScale/DOMove shortcuts as Tweeners run over game time; OnComplete fires when one ends. Shakes keep time only.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal TweenCallback onComplete;
	}

	public class Tweener : Tween
	{
		static readonly List<Tweener> running = new List<Tweener>();
		readonly Transform target;
		readonly bool move, shake;
		readonly Vector3 end;
		readonly float duration;
		Vector3 start;
		float elapsed;
		bool started;

		internal Tweener(Transform target, Vector3 end, float duration, bool move, bool shake)
		{
			this.target = target;
			this.end = end;
			this.duration = duration;
			this.move = move;
			this.shake = shake;
			running.Add(this);
			StandInDriver.EveryFrame(UpdateAll);
		}

		static void UpdateAll()
		{
			foreach (Tweener tween in running.ToArray())
			{
				if (tween.target == null || tween.Step(Time.deltaTime))
				{
					running.Remove(tween);
					if (tween.target != null && tween.onComplete != null)
						tween.onComplete();
				}
			}
		}

		bool Step(float deltaTime)
		{
			if (!started)
			{
				started = true;
				start = move ? target.position : target.localScale;
			}
			elapsed += deltaTime;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			if (!shake)
			{
				Vector3 value = start + (end - start) * (t * (2f - t));
				if (move) target.position = value; else target.localScale = value;
			}
			return t >= 1f;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, new Vector3(endValue, endValue, endValue), duration, false, false);
		}

		public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f)
		{
			// Strength, vibrato and randomness are ignored and the scale never changes in this
			// stub. DOTween shakes it.
			return new Tweener(target, Vector3.zero, duration, false, true);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, endValue, duration, true, false);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}
}
