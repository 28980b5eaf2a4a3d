using System.Collections.Generic;
using DG.Tweening;
using Lorrorio.GMF.Flow.TweenExtensions;
using UnityEngine;

namespace Lorrorio.GMF.Flow
{
	/// <summary>
	/// Tween manager.
	/// </summary>
	public static class TweenManager
	{
		/// <summary>
		/// The kernel delegates all share the same shape, so each space and type maps to an
		/// interchangeable function. Loops take no immediate flag because they always play with
		/// their configured timing.
		/// </summary>
		private delegate Tween SpaceTransition<T>(RectTransform rt, T t, bool immediate = false);
		private delegate Tween Transition<T>(RectTransform rt, T t, bool immediate = false);
		private delegate Tween Loop<T>(RectTransform rt, T t);
		
		private const string kErrorPrefix = "[Lorrorio.Flow.TweenManager]";

		/// <summary>
		/// Kills the tween.
		/// </summary>
		/// <param name="t">T.</param>
		public static void KillTween(UIState t)
		{
			// Unity's overloaded bool conversion makes this also false for a destroyed UIState,
			// not only a null one.
			if (t)
			{
				// Every sequence built by StartTween and DelayedAction(UIDialog) carries the game
				// object's instance id. Killing by that id completes them, and passing true snaps
				// the targets to their end values instead of leaving them midway.
				List<Tween> tweens = DOTween.TweensById(t.gameObject.GetInstanceID());
				if (tweens != null)
				{
					tweens.ForEach(delegate(Tween tween)
					{
						tween.Kill(true);
					});
				}
				// Nested tweens are not reachable by the id lookup, so tweens targeting the
				// transform and the canvas group are also killed and completed directly.
				t.transform.DOKill(true);
				t.Group.DOKill(true);
			}
		}

		/// <summary>
		/// Starts the tween.
		/// </summary>
		/// <param name="t">T.</param>
		/// <param name="timeScale">Time scale.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		/// <param name="onCompleted">On completed.</param>
		public static Sequence StartTween(StateIn t, Internal.TimeScaleData timeScale, bool immediate = false, TweenCallback onCompleted = null)
		{
			if (t.Enabled)
			{
				Sequence seq = DOTween.Sequence();
				if (!immediate)
				{
					// The interval sets the sequence's minimum length: the inserted tweens start
					// at time 0 and overlap it, so the sequence lasts at least this long even when
					// every tween is shorter or disabled. The floor of 0.0001 keeps a zero or
					// negative minimal time from producing a zero-length interval.
					seq.PrependInterval(Mathf.Max(t.MinimalTotalTime, 0.0001f));
				}
				// Direction moves the element by one rect size toward or away from a side. Every
				// other translation type goes to a fixed local or world point or to a target's
				// position, and is routed through the type-based overload.
				if (t.Position.Value.Transition == TranslationType.Direction)
				{
					seq.Insert(0, DoTransition<Internal.FromPosition>(t.Target, t.Position, AdditiveFromPositionTransition, LocalFromPositionTransition, WorldFromPositionTransition, immediate));
				}
				else
				{
					seq.Insert(0, DoTransition<Internal.FromPosition>(t.Target, t.Position, t.Position.Value.Transition, LocalFromPositionTranslation, WorldFromPositionTranslation, FromTargetPositionTranslation, immediate));
				}
				seq.Insert(0, DoTransition<Internal.FromScale>(t.Target, t.Scale, AdditiveFromScaleTransition, LocalFromScaleTransition, WorldFromScaleTransition, immediate));
				seq.Insert(0, DoTransition<Internal.FromRotation>(t.Target, t.Rotation, AdditiveFromRotationTransition, LocalFromRotationTransition, WorldFromRotationTransition, immediate));
				seq.Insert(0, DoFadeTransition<Internal.FromAlpha>(t.Target, t.Alpha, FromFadeTransition, immediate));
				seq.OnComplete(onCompleted);
				// The sequence is tagged with the target's instance id so that KillTween can find
				// and complete it later through DOTween.TweensById.
				seq.SetId(t.Target.gameObject.GetInstanceID());
				// The time scale is set per sequence, so it slows or speeds up all the channels
				// inside it together.
				seq.SetTimeScale(timeScale);
				return seq;
			}
			else
			{
				// When the in state is disabled, the callback is deferred by a zero-length delayed
				// call instead of being run synchronously, so the caller gets null back before
				// onCompleted fires. The final true makes that delay ignore the time scale.
				DOVirtual.DelayedCall(0f, onCompleted, true);
				return null;
			}
		}

		/// <summary>
		/// Starts the tween.
		/// </summary>
		/// <param name="t">T.</param>
		/// <param name="timeScale">Time scale.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		/// <param name="onCompleted">On completed.</param>
		public static Sequence StartTween(DropdownIn t, Internal.TimeScaleData timeScale, bool immediate = false, TweenCallback onCompleted = null)
		{
			if (t.Enabled)
			{
				Sequence seq = DOTween.Sequence();
				// A dropdown always slides from one parent height above, in local space,
				// regardless of any configured space.
				seq.Insert(0, DoTransition<Internal.FromTop>(t.Target, t.Position, LocalFromTopTransition, immediate));
				seq.Insert(0, DoFadeTransition<Internal.FromAlpha>(t.Target, t.Alpha, FromFadeTransition, immediate));
				seq.OnComplete(onCompleted);
				seq.SetId(t.Target.gameObject.GetInstanceID());
				seq.SetTimeScale(timeScale);
				return seq;
			}
			else if (onCompleted != null)
			{
				// Unlike the screen states, a disabled dropdown runs onCompleted synchronously,
				// before this method returns null.
				onCompleted();
				return null;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Starts the tween.
		/// </summary>
		/// <param name="t">T.</param>
		/// <param name="timeScale">Time scale.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		/// <param name="onCompleted">On completed.</param>
		public static Sequence StartTween(StateOut t, Internal.TimeScaleData timeScale, bool immediate = false, TweenCallback onCompleted = null)
		{
			if (t.Enabled)
			{
				Sequence seq = DOTween.Sequence();
				if (!immediate)
				{
					// The floor here is 0.001, ten times the one used for the in transition. The
					// interval only makes the sequence last at least this long, because the tweens
					// below all start at time 0.
					seq.PrependInterval(Mathf.Max(t.MinimalTotalTime, 0.001f));
				}
				if (t.Position.Value.Transition == TranslationType.Direction)
				{
					seq.Insert(0, DoTransition<Internal.ToPosition>(t.Target, t.Position, AdditiveToPositionTransition, LocalToPositionTransition, WorldToPositionTransition, immediate));
				}
				else
				{
					seq.Insert(0, DoTransition<Internal.ToPosition>(t.Target, t.Position, t.Position.Value.Transition, LocalToPositionTranslation, WorldToPositionTranslation, ToTargetPositionTranslation, immediate));
				}
				seq.Insert(0, DoTransition<Internal.ToScale>(t.Target, t.Scale, AdditiveToScaleTransition, LocalToScaleTransition, WorldToScaleTransition, immediate));
				seq.Insert(0, DoTransition<Internal.ToRotation>(t.Target, t.Rotation, AdditiveToRotationTransition, LocalToRotationTransition, WorldToRotationTransition, immediate));
				seq.Insert(0, DoFadeTransition<Internal.ToAlpha>(t.Target, t.Alpha, ToFadeTransition, immediate));
				seq.OnComplete(onCompleted);
				seq.SetId(t.Target.gameObject.GetInstanceID());
				seq.SetTimeScale(timeScale);
				return seq;
			}
			else
			{
				// When the out state is disabled, onCompleted is deferred one tick through a
				// zero-delay call that ignores the time scale, so the caller always receives null
				// first.
				DOVirtual.DelayedCall(0f, onCompleted, true);
				return null;
			}
		}

		/// <summary>
		/// Starts the tween.
		/// </summary>
		/// <param name="t">T.</param>
		/// <param name="timeScale">Time scale.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		/// <param name="onCompleted">On completed.</param>
		public static Sequence StartTween(DropdownOut t, Internal.TimeScaleData timeScale, bool immediate = false, TweenCallback onCompleted = null)
		{
			if (t.Enabled)
			{
				Sequence seq = DOTween.Sequence();
				// Leaving a dropdown slides it up by one parent height in local space.
				seq.Insert(0, DoTransition<Internal.ToTop>(t.Target, t.Position, LocalToTopTransition, immediate));
				seq.Insert(0, DoFadeTransition<Internal.ToAlpha>(t.Target, t.Alpha, ToFadeTransition, immediate));
				seq.OnComplete(onCompleted);
				seq.SetId(t.Target.gameObject.GetInstanceID());
				seq.SetTimeScale(timeScale);
				return seq;
			}
			else if (onCompleted != null)
			{
				onCompleted();
				return null;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Starts the tween.
		/// </summary>
		/// <param name="t">T.</param>
		/// <param name="timeScale">Time scale.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		/// <param name="onCompleted">On completed.</param>
		public static Sequence StartTween(StateLoop t, Internal.TimeScaleData timeScale, bool immediate = false, TweenCallback onCompleted = null)
		{
			if (t.Enabled)
			{
				Sequence seq = DOTween.Sequence();
				// All loop channels start at time 0. The sequence only completes when the longest
				// of them finishes, which with int.MaxValue iterations is effectively never.
				seq.Insert(0, DoLoop<Internal.LoopPosition>(t.Target, t.Position, AdditivePositionLoop, LocalPositionLoop, WorldPositionLoop));
				seq.Insert(0, DoLoop<Internal.LoopRotation>(t.Target, t.Rotation, AdditiveRotationLoop, LocalRotationLoop, WorldRotationLoop));
				seq.Insert(0, DoLoop<Internal.LoopScale>(t.Target, t.Scale, AdditiveScaleLoop, LocalScaleLoop, WorldScaleLoop));
				seq.Insert(0, DoLoop<Internal.LoopAlpha>(t.Target, t.Alpha, FadeLoop));
				seq.OnComplete(onCompleted);
				seq.SetId(t.Target.gameObject.GetInstanceID());
				seq.SetTimeScale(timeScale);
				return seq;
			}
			else if (onCompleted != null)
			{
				onCompleted();
				return null;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Delayed the action.
		/// </summary>
		/// <param name="dialog">Dialog.</param>
		/// <param name="onCompleted">On completed.</param>
		public static Sequence DelayedAction(UIDialog dialog, TweenCallback onCompleted = null)
		{
			Sequence seq = DOTween.Sequence();
			// This delay follows the global time scale because no time scale is set on the
			// sequence. Its id lets KillTween on the dialog cancel a pending action.
			seq.AppendInterval(dialog.DisplayTime);
			seq.AppendCallback(onCompleted);
			seq.SetId(dialog.gameObject.GetInstanceID());

			return seq;
		}

		/// <summary>
		/// Delayed the action.
		/// </summary>
		/// <param name="delay">Delay.</param>
		/// <param name="onCompleted">On completed.</param>
		public static Sequence DelayedAction(float delay, TweenCallback onCompleted = null)
		{
			Sequence seq = DOTween.Sequence();
			// SetDelay applies to the whole sequence, so the callback fires after the delay. This
			// sequence has no id, so KillTween does not reach it.
			seq.AppendCallback(onCompleted).SetDelay(delay);
			return seq;
		}

		/// <summary>
		/// Dos the transition.
		/// </summary>
		/// <returns>The transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="t">T.</param>
		/// <param name="additiveTransition">Kernel to use when using the additive space.</param>
		/// <param name="localTransition">Kernel to use when using the local space.</param>
		/// <param name="worldTransition">Kernel to use when using the world space.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		private static Tween DoTransition<T>(RectTransform rt, T t, SpaceTransition<T> additiveTransition, SpaceTransition<T> localTransition, SpaceTransition<T> worldTransition, bool immediate = false) where T : Internal.ITween, Internal.ISpace
		{
			if (t.Enabled)
			{
				switch (t.Space)
				{
				case Space.Additive:
					return additiveTransition(rt, t, immediate);
				case Space.Local:
					return localTransition(rt, t, immediate);
				case Space.World:
					return worldTransition(rt, t, immediate);
				default:
					// An unhandled space logs an error and returns null, so the sequence simply
					// has no tween for that channel.
					Debug.LogErrorFormat("{0} Transitions In and Out are not defined for the {1} space", kErrorPrefix, t.Space.ToString());
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Dos the transition.
		/// </summary>
		/// <returns>The transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="t">T.</param>
		/// <param name="type">Type.</param>
		/// <param name="localTransition">Kernel to use when using the local space.</param>
		/// <param name="worldTransition">Kernel to use when using the world space.</param>
		/// <param name="targetTransition">Kernel to use when using the relative space.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		private static Tween DoTransition<T>(RectTransform rt, T t, TranslationType type, Transition<T> localTransition, Transition<T> worldTransition, Transition<T> targetTransition, bool immediate = false) where T : Internal.ITween
		{
			if (t.Enabled)
			{
				switch (type)
				{
				case TranslationType.LocalPosition:
					return localTransition(rt, t, immediate);
				case TranslationType.WorldPosition:
					return worldTransition(rt, t, immediate);
				case TranslationType.Target:
					return targetTransition(rt, t, immediate);
				default:
					// Direction is handled by the space-based overload, so it lands here if it is
					// ever passed.
					Debug.LogErrorFormat("{0} Invalid kernel used for a position transition. Do not call this kernel when using {1}.{2}.", kErrorPrefix, typeof(TranslationType).Name, type.ToString());
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Dos the transition.
		/// </summary>
		/// <returns>The transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="t">T.</param>
		/// <param name="transition">Transition.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		private static Tween DoTransition<T>(RectTransform rt, T t, Transition<T> transition, bool immediate = false) where T : Internal.ITween
		{
			if (t.Enabled)
			{
				return transition(rt, t, immediate);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Dos the fade transition.
		/// </summary>
		/// <returns>The fade transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="t">T.</param>
		/// <param name="transition">Transition.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		private static Tween DoFadeTransition<T>(RectTransform rt, T t, Transition<T> transition, bool immediate = false) where T : Internal.ITween, Internal.IFadeTag, Internal.ITransitionTag
		{
			if (t.Enabled)
			{
				return transition(rt, t, immediate);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Gets the transition delta for direction.
		/// </summary>
		/// <returns>The transition delta for direction.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="space">Space.</param>
		/// <param name="direction">Direction.</param>
		private static Vector3 GetTransitionDeltaForDirection(RectTransform rt, Space space, Direction direction)
		{
			Vector2 delta = Vector2.zero;
			switch (space)
			{
			case Space.Additive:
				// Additive offsets use the element's own rect size.
				delta.x = rt.rect.width;
				delta.y = rt.rect.height;
				break;
			case Space.Local:
				{
					// Local offsets use the parent rect's size, so the element must have a
					// RectTransform parent.
					var grt = rt.parent as RectTransform;
					Rect pRect = grt.rect;
					delta.x = pRect.width;
					delta.y = pRect.height;
				}
				break;
			case Space.World:
				{
					// World offsets use the first Canvas under the root, scaled by its localScale
					// so that they are in world units. For example, a 1920 by 1080 canvas at scale
					// 0.5 gives offsets of 960 and 540.
					RectTransform pRect = rt.root.GetComponentInChildren<Canvas>().transform as RectTransform;
					Rect pRR = pRect.rect;
					Vector3 pRS = pRect.localScale;
					delta.x = pRR.width * pRS.x;
					delta.y = pRR.height * pRS.y;
				}
				break;
			}

			switch (direction)
			{
			case Direction.Top:
				return new Vector3(0, delta.y, 0);
			case Direction.Bottom:
				return new Vector3(0, -delta.y, 0);
			case Direction.Left:
				return new Vector3(-delta.x, 0, 0);
			case Direction.Right:
				return new Vector3(delta.x, 0, 0);
			case Direction.TopLeft:
				return new Vector3(-delta.x, delta.y, 0);
			case Direction.TopRight:
				return new Vector3(delta.x, delta.y, 0);
			case Direction.BottomLeft:
				return new Vector3(-delta.x, -delta.y, 0);
			case Direction.BottomRight:
				return new Vector3(delta.x, -delta.y, 0);
			// Any unlisted direction yields no offset, so the position stays where it is.
			default:
				return Vector3.zero;
			}
		}

		/// <summary>
		/// Additives from position transition.
		/// </summary>
		/// <returns>The from position transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween AdditiveFromPositionTransition(RectTransform rt, Internal.FromPosition from, bool immediate = false)
		{
			// When immediate is set, the time and delay are zeroed so that the tween ends on its
			// first update.
			float time = immediate ? 0f : from.Time;
			float delay = immediate ? 0f : from.Delay;
			// From transitions jump the target to the offset first and then tween back to where it
			// stood. This means the visible start happens as soon as the tween is built, even if
			// it has a delay.
			Vector3 originalPosition = rt.localPosition;
			// In the additive space the offset is one size of the element's own rect. For example,
			// a 300 by 200 rect entering from TopLeft starts 300 to the left and 200 higher.
			rt.localPosition += GetTransitionDeltaForDirection(rt, Space.Additive, from.Value.Direction);
			return rt.DOLocalMove(originalPosition, time).SetDelay(delay).SetEase(from.Ease);
		}

		/// <summary>
		/// Additives to position transition.
		/// </summary>
		/// <returns>The to position transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween AdditiveToPositionTransition(RectTransform rt, Internal.ToPosition to, bool immediate = false)
		{
			float time = immediate ? 0f : to.Time;
			float delay = immediate ? 0f : to.Delay;
			Vector3 originalPosition = rt.localPosition;
			// The end point is computed from the current local position when the tween is built,
			// not when it starts playing after its delay.
			return rt.DOLocalMove(originalPosition + GetTransitionDeltaForDirection(rt, Space.Additive, to.Value.Direction), time).SetDelay(delay).SetEase(to.Ease);
		}

		/// <summary>
		/// Additives from scale transition.
		/// </summary>
		/// <returns>The from scale transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween AdditiveFromScaleTransition(RectTransform rt, Internal.FromScale from, bool immediate = false)
		{
			float time = immediate ? 0f : from.Time;
			float delay = immediate ? 0f : from.Delay;
			Vector3 originalScale = rt.localScale;
			// The scale offset is added to the current scale. For example, a current scale of 1
			// with Value.Scale of -1 starts the element at 0 and grows it back to 1.
			rt.localScale += from.Value.Scale;
			return rt.DOScale(originalScale, time).SetDelay(delay).SetEase(from.Ease);
		}

		/// <summary>
		/// Additives to scale transition.
		/// </summary>
		/// <returns>The to scale transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween AdditiveToScaleTransition(RectTransform rt, Internal.ToScale to, bool immediate = false)
		{
			float time = immediate ? 0f : to.Time;
			float delay = immediate ? 0f : to.Delay;
			Vector3 originalScale = rt.localScale;
			// The target scale is the current scale plus Value.Scale. For example, 1 plus -1
			// shrinks the element to 0.
			return rt.DOScale(originalScale + to.Value.Scale, time).SetDelay(delay).SetEase(to.Ease);
		}

		/// <summary>
		/// Additives from rotation transition.
		/// </summary>
		/// <returns>The from rotation transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween AdditiveFromRotationTransition(RectTransform rt, Internal.FromRotation from, bool immediate = false)
		{
			float time = immediate ? 0f : from.Time;
			float delay = immediate ? 0f : from.Delay;
			// Turning back by the offset itself, in local axes, goes through all of it, past a full
			// turn if need be. For example, an Euler of 720 spins twice.
			rt.localEulerAngles += from.Value.Euler;
			return rt.DOLocalRotate(-from.Value.Euler, time, RotateMode.LocalAxisAdd).SetDelay(delay).SetEase(from.Ease);
		}

		/// <summary>
		/// Additives to rotation transition.
		/// </summary>
		/// <returns>The to rotation transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween AdditiveToRotationTransition(RectTransform rt, Internal.ToRotation to, bool immediate = false)
		{
			float time = immediate ? 0f : to.Time;
			float delay = immediate ? 0f : to.Delay;
			Vector3 originalRotation = rt.localEulerAngles;
			return rt.DOLocalRotate(originalRotation + to.Value.Euler, time, RotateMode.FastBeyond360).SetDelay(delay).SetEase(to.Ease);
		}

		/// <summary>
		/// Locals from position transition.
		/// </summary>
		/// <returns>The from position transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween LocalFromPositionTransition(RectTransform rt, Internal.FromPosition from, bool immediate = false)
		{
			return LocalFromDirectionTransition(rt, from.Value.Direction, from.Timing, from.Ease, immediate);
		}

		/// <summary>
		/// Locals to position transition.
		/// </summary>
		/// <returns>The to position transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween LocalToPositionTransition(RectTransform rt, Internal.ToPosition to, bool immediate = false)
		{
			return LocalToDirectionTransition(rt, to.Value.Direction, to.Timing, to.Ease, immediate);
		}

		/// <summary>
		/// Locals from top transition.
		/// </summary>
		/// <returns>The from top transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween LocalFromTopTransition(RectTransform rt, Internal.FromTop from, bool immediate = false)
		{
			return LocalFromDirectionTransition(rt, Direction.Top, from.Timing, from.Ease, immediate);
		}

		/// <summary>
		/// Locals to top transition.
		/// </summary>
		/// <returns>The to top transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween LocalToTopTransition(RectTransform rt, Internal.ToTop to, bool immediate = false)
		{
			return LocalToDirectionTransition(rt, Direction.Top, to.Timing, to.Ease, immediate);
		}

		/// <summary>
		/// Locals from direction transition.
		/// </summary>
		/// <returns>The from direction transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="timing">Timing.</param>
		/// <param name="ease">Ease.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween LocalFromDirectionTransition(RectTransform rt, Direction from, Internal.TimeData timing, Internal.EaseData ease, bool immediate = false)
		{
			float time = immediate ? 0f : timing.Time;
			float delay = immediate ? 0f : timing.Delay;
			Vector3 originalPosition = rt.localPosition;
			rt.localPosition += GetTransitionDeltaForDirection(rt, Space.Local, from);
			return rt.DOLocalMove(originalPosition, time).SetDelay(delay).SetEase(ease);
		}

		/// <summary>
		/// Locals to direction transition.
		/// </summary>
		/// <returns>The to direction transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="timing">Timing.</param>
		/// <param name="ease">Ease.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween LocalToDirectionTransition(RectTransform rt, Direction to, Internal.TimeData timing, Internal.EaseData ease, bool immediate = false)
		{
			float time = immediate ? 0f : timing.Time;
			float delay = immediate ? 0f : timing.Delay;
			Vector3 originalPosition = rt.localPosition;
			return rt.DOLocalMove(originalPosition + GetTransitionDeltaForDirection(rt, Space.Local, to), time).SetDelay(delay).SetEase(ease);
		}

		/// <summary>
		/// Locals from scale transition.
		/// </summary>
		/// <returns>The from scale transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween LocalFromScaleTransition(RectTransform rt, Internal.FromScale from, bool immediate = false)
		{
			float time = immediate ? 0f : from.Time;
			float delay = immediate ? 0f : from.Delay;
			Vector3 originalScale = rt.localScale;
			// In the local space Value.Scale is an absolute starting scale, not an offset added to
			// the current one.
			rt.localScale = from.Value.Scale;
			return rt.DOScale(originalScale, time).SetDelay(delay).SetEase(from.Ease);
		}

		/// <summary>
		/// Locals to scale transition.
		/// </summary>
		/// <returns>The to scale transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween LocalToScaleTransition(RectTransform rt, Internal.ToScale to, bool immediate = false)
		{
			float time = immediate ? 0f : to.Time;
			float delay = immediate ? 0f : to.Delay;
			return rt.DOScale(to.Value.Scale, time).SetDelay(delay).SetEase(to.Ease);
		}

		/// <summary>
		/// Locals from rotation transition.
		/// </summary>
		/// <returns>The from rotation transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween LocalFromRotationTransition(RectTransform rt, Internal.FromRotation from, bool immediate = false)
		{
			float time = immediate ? 0f : from.Time;
			float delay = immediate ? 0f : from.Delay;
			// The tween adds newRotation to the rotation set on the next line, so it ends at the
			// current local rotation. For example, a current angle of 0 with Euler 90 starts at 90
			// and adds -90.
			Vector3 newRotation = rt.localEulerAngles - from.Value.Euler;
			rt.localEulerAngles = from.Value.Euler;
			return rt.DOLocalRotate(newRotation, time, RotateMode.LocalAxisAdd).SetDelay(delay).SetEase(from.Ease);
		}

		/// <summary>
		/// Locals to rotation transition.
		/// </summary>
		/// <returns>The to rotation transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween LocalToRotationTransition(RectTransform rt, Internal.ToRotation to, bool immediate = false)
		{
			float time = immediate ? 0f : to.Time;
			float delay = immediate ? 0f : to.Delay;
			// Because LocalAxisAdd adds its value to the current rotation, this difference makes
			// the tween end at Value.Euler. For example, going from 30 to 90 adds 60.
			Vector3 newRotation = to.Value.Euler - rt.localEulerAngles;
			return rt.DOLocalRotate(newRotation, time, RotateMode.LocalAxisAdd).SetDelay(delay).SetEase(to.Ease);
		}

		/// <summary>
		/// Worlds from position transition.
		/// </summary>
		/// <returns>The from position transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween WorldFromPositionTransition(RectTransform rt, Internal.FromPosition from, bool immediate = false)
		{
			float time = immediate ? 0f : from.Time;
			float delay = immediate ? 0f : from.Delay;
			Vector3 originalPosition = rt.position;
			rt.position += GetTransitionDeltaForDirection(rt, Space.World, from.Value.Direction);
			return rt.DOMove(originalPosition, time).SetDelay(delay).SetEase(from.Ease);
		}

		/// <summary>
		/// Worlds to position transition.
		/// </summary>
		/// <returns>The to position transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween WorldToPositionTransition(RectTransform rt, Internal.ToPosition to, bool immediate = false)
		{
			float time = immediate ? 0f : to.Time;
			float delay = immediate ? 0f : to.Delay;
			Vector3 originalPosition = rt.position;
			return rt.DOMove(originalPosition + GetTransitionDeltaForDirection(rt, Space.World, to.Value.Direction), time).SetDelay(delay).SetEase(to.Ease);
		}

		/// <summary>
		/// Worlds from scale transition.
		/// </summary>
		/// <returns>The from scale transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween WorldFromScaleTransition(RectTransform rt, Internal.FromScale from, bool immediate = false)
		{
			// Scale has no world space, so the local kernel is used and a warning is logged each
			// time.
			Debug.LogWarning("[Lorrorio.Flow.TweenManager] World Space transition for scaling is not supported, using Local Space instead.", rt);
			return LocalFromScaleTransition(rt, from, immediate);
		}

		/// <summary>
		/// Worlds to scale transition.
		/// </summary>
		/// <returns>The to scale transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween WorldToScaleTransition(RectTransform rt, Internal.ToScale to, bool immediate = false)
		{
			Debug.LogWarning("[Lorrorio.Flow.TweenManager] World Space transition for scaling is not supported, using Local Space instead.", rt);
			return LocalToScaleTransition(rt, to, immediate);
		}

		/// <summary>
		/// Worlds from rotation transition.
		/// </summary>
		/// <returns>The from rotation transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween WorldFromRotationTransition(RectTransform rt, Internal.FromRotation from, bool immediate = false)
		{
			float time = immediate ? 0f : from.Time;
			float delay = immediate ? 0f : from.Delay;
			// The same from pattern as the local rotation, but using world angles and
			// WorldAxisAdd.
			Vector3 newRotation = rt.eulerAngles - from.Value.Euler;
			rt.eulerAngles = from.Value.Euler;
			return rt.DORotate(newRotation, time, RotateMode.WorldAxisAdd).SetDelay(delay).SetEase(from.Ease);
		}

		/// <summary>
		/// Worlds to rotation transition.
		/// </summary>
		/// <returns>The to rotation transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween WorldToRotationTransition(RectTransform rt, Internal.ToRotation to, bool immediate = false)
		{
			float time = immediate ? 0f : to.Time;
			float delay = immediate ? 0f : to.Delay;
			Vector3 newRotation = to.Value.Euler - rt.eulerAngles;
			return rt.DORotate(newRotation, time, RotateMode.WorldAxisAdd).SetDelay(delay).SetEase(to.Ease);
		}

		/// <summary>
		/// Locals from position translation.
		/// </summary>
		/// <returns>The from position translation.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween LocalFromPositionTranslation(RectTransform rt, Internal.FromPosition from, bool immediate = false)
		{
			float time = immediate ? 0f : from.Time;
			float delay = immediate ? 0f : from.Delay;
			Vector3 originalPosition = rt.localPosition;
			// Value.LocalPosition is an absolute start point in parent space, and the tween
			// returns the element to where it was.
			rt.localPosition = from.Value.LocalPosition;
			return rt.DOLocalMove(originalPosition, time).SetDelay(delay).SetEase(from.Ease);
		}

		/// <summary>
		/// Worlds from position translation.
		/// </summary>
		/// <returns>The from position translation.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween WorldFromPositionTranslation(RectTransform rt, Internal.FromPosition from, bool immediate = false)
		{
			float time = immediate ? 0f : from.Time;
			float delay = immediate ? 0f : from.Delay;
			Vector3 originalPosition = rt.position;
			rt.position = from.Value.WorldPosition;
			return rt.DOMove(originalPosition, time).SetDelay(delay).SetEase(from.Ease);
		}

		/// <summary>
		/// Froms the target position translation.
		/// </summary>
		/// <returns>The target position translation.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween FromTargetPositionTranslation(RectTransform rt, Internal.FromPosition from, bool immediate = false)
		{
			float time = immediate ? 0f : from.Time;
			float delay = immediate ? 0f : from.Delay;
			Vector3 originalPosition = rt.position;
			// The element starts at the target transform's world position, read once when the
			// tween is built.
			rt.position = from.Value.Target.position;
			return rt.DOMove(originalPosition, time).SetDelay(delay).SetEase(from.Ease);
		}

		/// <summary>
		/// Locals to position translation.
		/// </summary>
		/// <returns>The to position translation.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween LocalToPositionTranslation(RectTransform rt, Internal.ToPosition to, bool immediate = false)
		{
			float time = immediate ? 0f : to.Time;
			float delay = immediate ? 0f : to.Delay;
			return rt.DOLocalMove(to.Value.LocalPosition, time).SetDelay(delay).SetEase(to.Ease);
		}

		/// <summary>
		/// Worlds to position translation.
		/// </summary>
		/// <returns>The to position translation.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween WorldToPositionTranslation(RectTransform rt, Internal.ToPosition to, bool immediate = false)
		{
			float time = immediate ? 0f : to.Time;
			float delay = immediate ? 0f : to.Delay;
			return rt.DOMove(to.Value.WorldPosition, time).SetDelay(delay).SetEase(to.Ease);
		}

		/// <summary>
		/// Tos the target position translation.
		/// </summary>
		/// <returns>The target position translation.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween ToTargetPositionTranslation(RectTransform rt, Internal.ToPosition to, bool immediate = false)
		{
			float time = immediate ? 0f : to.Time;
			float delay = immediate ? 0f : to.Delay;
			// The target's position is sampled when the tween is built, so later movement of the
			// target is not followed.
			return rt.DOMove(to.Value.Target.position, time).SetDelay(delay).SetEase(to.Ease);
		}

		/// <summary>
		/// Froms the fade transition.
		/// </summary>
		/// <returns>The fade transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="from">From.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween FromFadeTransition(RectTransform rt, Internal.FromAlpha from, bool immediate = false)
		{
			// The fade needs a CanvasGroup on the same object as rt.
			CanvasGroup cg = rt.GetComponent<CanvasGroup>();
			float time = immediate ? 0f : from.Time;
			float delay = immediate ? 0f : from.Delay;
			// The current alpha is the end value, so the fade-in returns to whatever alpha the
			// group had before.
			float originalfade = cg.alpha;
			cg.alpha = from.Value;
			return cg.DOFade(originalfade, time).SetDelay(delay).SetEase(from.Ease);
		}

		/// <summary>
		/// Tos the fade transition.
		/// </summary>
		/// <returns>The fade transition.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="to">To.</param>
		/// <param name="immediate">If set to <c>true</c> immediate.</param>
		private static Tween ToFadeTransition(RectTransform rt, Internal.ToAlpha to, bool immediate = false)
		{
			CanvasGroup cg = rt.GetComponent<CanvasGroup>();
			float time = immediate ? 0f : to.Time;
			float delay = immediate ? 0f : to.Delay;
			return cg.DOFade(to.Value, time).SetDelay(delay).SetEase(to.Ease);
		}

		/// <summary>
		/// Dos the loop.
		/// </summary>
		/// <returns>The loop.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="t">T.</param>
		/// <param name="additiveTransition">Kernel to use when using the additive space.</param>
		/// <param name="localTransition">Kernel to use when using the local space.</param>
		/// <param name="worldTransition">Kernel to use when using the world space.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		private static Tween DoLoop<T>(RectTransform rt, T t, Loop<T> additiveTransition, Loop<T> localTransition, Loop<T> worldTransition) where T : Internal.ITween, Internal.ISpace, Internal.ILoopTag
		{
			if (t.Enabled)
			{
				switch (t.Space)
				{
				case Space.Additive:
					return additiveTransition(rt, t);
				case Space.Local:
					return localTransition(rt, t);
				case Space.World:
					return worldTransition(rt, t);
				default:
					Debug.LogErrorFormat("{0} Loop Transition is not defined for the {1} space", kErrorPrefix, t.Space.ToString());
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Dos the loop.
		/// </summary>
		/// <returns>The loop.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="t">T.</param>
		/// <param name="loop">Loop.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		private static Tween DoLoop<T>(RectTransform rt, T t, Loop<T> loop) where T : Internal.ITween, Internal.ILoopTag
		{
			if (t.Enabled)
			{
				return loop(rt, t);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Iterationses for loop.
		/// </summary>
		/// <returns>The for loop.</returns>
		/// <param name="type">Type.</param>
		/// <param name="iter">Iter.</param>
		private static int IterationsForLoop(LoopType type, int iter)
		{
			// Yoyo counts each direction as one loop, so the iteration count is doubled to give
			// full round trips. For example, 3 round trips means 6 DOTween loops.
			switch (type)
			{
			case LoopType.Restart:
			case LoopType.Incremental:
			default:
				return iter;
			case LoopType.Yoyo:
				return iter * 2;
			}
		}

		/// <summary>
		/// Times the for loop.
		/// </summary>
		/// <returns>The for loop.</returns>
		/// <param name="type">Type.</param>
		/// <param name="time">Time.</param>
		private static float TimeForLoop(LoopType type, float time)
		{
			// For Yoyo, each half of the cycle gets half of the configured time, so one full round
			// trip takes Time. For example, with 2 seconds, each leg lasts 1 second.
			switch (type)
			{
			case LoopType.Restart:
			case LoopType.Incremental:
			default:
				return time;
			case LoopType.Yoyo:
				return time / 2f;
			}
		}

		/// <summary>
		/// Additives the position loop.
		/// </summary>
		/// <returns>The position loop.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="position">Position.</param>
		private static Tween AdditivePositionLoop(RectTransform rt, Internal.LoopPosition position)
		{
			// The additive position loop offsets the current position by From and then moves by To
			// minus From with a blendable tween. Other blendable tweens on the same transform are
			// summed with it rather than overriding it.
			rt.localPosition += position.From;
			Vector3 delta = position.To - position.From;
			float dur = TimeForLoop(position.Loop, position.Time);
			return rt.DOBlendableLocalMoveBy(delta, dur)
				.SetDelay(position.Delay)
				.SetEase(position.EaseFunc)
				.SetLoops(position.Infinite ? int.MaxValue : IterationsForLoop(position.Loop, position.LoopIterations), position.Loop);
		}

		/// <summary>
		/// Additives the rotation loop.
		/// </summary>
		/// <returns>The rotation loop.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="rotation">Rotation.</param>
		private static Tween AdditiveRotationLoop(RectTransform rt, Internal.LoopRotation rotation)
		{
			// Here the rotation is set to From, not offset by it, and the loop adds To minus From
			// to each cycle in local axes.
			rt.localEulerAngles = rotation.From;
			Vector3 delta = rotation.To - rotation.From;
			float dur = TimeForLoop(rotation.Loop, rotation.Time);
			return rt.DOLocalRotate(delta, dur, RotateMode.LocalAxisAdd)
				.SetDelay(rotation.Delay)
				.SetEase(rotation.EaseFunc)
				.SetLoops(rotation.Infinite ? int.MaxValue : IterationsForLoop(rotation.Loop, rotation.LoopIterations), rotation.Loop);
		}

		/// <summary>
		/// Additives the scale loop.
		/// </summary>
		/// <returns>The scale loop.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="scale">Scale.</param>
		private static Tween AdditiveScaleLoop(RectTransform rt, Internal.LoopScale scale)
		{
			// The scale is offset by From, and the blendable tween then adds To minus From.
			rt.localScale += scale.From;
			Vector3 delta = scale.To - scale.From;
			float dur = TimeForLoop(scale.Loop, scale.Time);
			return rt.DOBlendableScaleBy(delta, dur)
				.SetDelay(scale.Delay)
				.SetEase(scale.EaseFunc)
				.SetLoops(scale.Infinite ? int.MaxValue : IterationsForLoop(scale.Loop, scale.LoopIterations), scale.Loop);
		}

		/// <summary>
		/// Locals the position loop.
		/// </summary>
		/// <returns>The position loop.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="position">Position.</param>
		private static Tween LocalPositionLoop(RectTransform rt, Internal.LoopPosition position)
		{
			// Local and world loops snap to From and then tween to To. Their iteration count is
			// passed through without the Yoyo doubling.
			rt.localPosition = position.From;
			float dur = TimeForLoop(position.Loop, position.Time);
			return rt.DOLocalMove(position.To, dur)
				.SetDelay(position.Delay)
				.SetEase(position.EaseFunc)
				.SetLoops(position.Infinite ? int.MaxValue : position.LoopIterations, position.Loop);
		}

		/// <summary>
		/// Locals the rotation loop.
		/// </summary>
		/// <returns>The rotation loop.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="rotation">Rotation.</param>
		private static Tween LocalRotationLoop(RectTransform rt, Internal.LoopRotation rotation)
		{
			rt.localEulerAngles = rotation.From;
			float dur = TimeForLoop(rotation.Loop, rotation.Time);
			return rt.DOLocalRotate(rotation.To - rotation.From, dur, RotateMode.LocalAxisAdd)
				.SetDelay(rotation.Delay)
				.SetEase(rotation.EaseFunc)
				.SetLoops(rotation.Infinite ? int.MaxValue : rotation.LoopIterations, rotation.Loop);
		}

		/// <summary>
		/// Locals the scale loop.
		/// </summary>
		/// <returns>The scale loop.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="scale">Scale.</param>
		private static Tween LocalScaleLoop(RectTransform rt, Internal.LoopScale scale)
		{
			rt.localScale = scale.From;
			float dur = TimeForLoop(scale.Loop, scale.Time);
			return rt.DOScale(scale.To, dur)
				.SetDelay(scale.Delay)
				.SetEase(scale.EaseFunc)
				.SetLoops(scale.Infinite ? int.MaxValue : scale.LoopIterations, scale.Loop);
		}

		/// <summary>
		/// Worlds the position loop.
		/// </summary>
		/// <returns>The position loop.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="position">Position.</param>
		private static Tween WorldPositionLoop(RectTransform rt, Internal.LoopPosition position)
		{
			rt.position = position.From;
			float dur = TimeForLoop(position.Loop, position.Time);
			return rt.DOMove(position.To, dur)
				.SetDelay(position.Delay)
				.SetEase(position.EaseFunc)
				.SetLoops(position.Infinite ? int.MaxValue : position.LoopIterations, position.Loop);
		}

		/// <summary>
		/// Worlds the rotation loop.
		/// </summary>
		/// <returns>The rotation loop.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="rotation">Rotation.</param>
		private static Tween WorldRotationLoop(RectTransform rt, Internal.LoopRotation rotation)
		{
			rt.eulerAngles = rotation.From;
			float dur = TimeForLoop(rotation.Loop, rotation.Time);
			return rt.DORotate(rotation.To - rotation.From, dur, RotateMode.WorldAxisAdd)
				.SetDelay(rotation.Delay)
				.SetEase(rotation.EaseFunc)
				.SetLoops(rotation.Infinite ? int.MaxValue : rotation.LoopIterations, rotation.Loop);
		}

		/// <summary>
		/// Worlds the scale loop.
		/// </summary>
		/// <returns>The scale loop.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="scale">Scale.</param>
		private static Tween WorldScaleLoop(RectTransform rt, Internal.LoopScale scale)
		{
			// World scale loops also fall back to the local space and log a warning.
			Debug.LogWarning("[Lorrorio.Flow.TweenManager] World Space Loop for scaling is not supported, using Local Space instead.", rt);
			return LocalScaleLoop(rt, scale);
		}

		/// <summary>
		/// Fades the loop.
		/// </summary>
		/// <returns>The loop.</returns>
		/// <param name="rt">Rt.</param>
		/// <param name="alpha">Alpha.</param>
		private static Tween FadeLoop(RectTransform rt, Internal.LoopAlpha alpha)
		{
			// The alpha loop also needs a CanvasGroup on rt, and it starts by forcing the alpha to
			// From.
			CanvasGroup cg = rt.GetComponent<CanvasGroup>();
			cg.alpha = alpha.From;
			float dur = TimeForLoop(alpha.Loop, alpha.Time);
			return cg.DOFade(alpha.To, dur)
				.SetDelay(alpha.Delay)
				.SetEase(alpha.EaseFunc)
				.SetLoops(alpha.Infinite ? int.MaxValue : alpha.LoopIterations, alpha.Loop);
		}
	}
}
