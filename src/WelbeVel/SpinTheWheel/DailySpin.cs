/*
 * Drives the daily wheel. A button click draws a prize through the base class's weighted draw and
 * spins the wheel many turns onto that prize's slice. On completion it grants the reward, shows
 * its message, plays effects, settles the wheel at the slice middle and takes one spin off. The
 * spinning flag, shared by SpinWheel, OnSpinWheelComplete and ResetWheel, keeps the button
 * disabled while a turn is in progress. Disabling kills the rotation without running its
 * completion, so an interrupted spin grants nothing and the saved draw comes back on the next
 * spin.
 */
using System;
using Doozy.Engine;
using Doozy.Engine.UI;
using Doozy.Engine.UI.Animation;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelbeVel.Effects;
using WelbeVel.SpinTheWheel;

namespace WelbeVel.SpinTheWheel
{
    [RequireComponent(typeof(AudioSource))]
	public class DailySpin : SpinTheWheelBase
	{
		[Header("Debug")] 
		public bool DebugWheel;
		/// <summary>
		/// With DebugWheel set, SpinWheel uses this index instead of drawing one.
		/// </summary>
		public int CurrentItem;

		[Header("Settings")] 
		public int totalSpins = 60;
		public Ease EaseType;
		public float duration;
		[Space] 
		public float StartScale = 0.9f;
		[Space] 
		public float EndScale = 1.3f;
		public Ease ScaleEase;
		public float StartScaleDelay;
		public float EndScaleDelay;

		[Header("Objects")] 
		public GameObject Wheel;
		public Image WheelImage;
		public Button Button;
		public TextShakeEffect TextShakeEffect;
		public Text SpinCounterText;

		[Header("Audio")] 
		public AudioClip StartWheelSound;
		public AudioClip CompleteWheelSound;
		protected AudioSource audioSource;


		[Header("Unity Events")] 
		public UnityEvent SpinWheelStarted;
		public UnityEvent SpinWheelComplete;

		/// <summary>
		/// Angle of one slice; 8 items give 45 degrees.
		/// </summary>
		public float ItemAngle { get { return 360f / WheelItems.Length; } }

		private int spinCounter;
		private bool spinning;
		/// <summary>
		/// Slot 0 holds the current rotation tween so ResetWheel can kill it.
		/// </summary>
		protected Tween[] wheeltween = new Tween[5];

		protected override void Awake()
		{
			base.Awake();
			this.spinCounter = 0;

			if (Button != null)
				Button.onClick.AddListener(SpinWheel);

			this.audioSource = GetComponent<AudioSource>();
			this.audioSource.clip = StartWheelSound;
			if(Wheel != null)
			{
				Wheel.transform.localScale = Vector3.one * this.StartScale;
				// Random start angle from 2 to 357 degrees, since the int Range excludes its
				// maximum.
				Wheel.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(2, 358));
			}
			else
			{
				Debug.LogError("Wheel GameObject is missing");
			}
				
			if (this.TextShakeEffect != null)
				this.TextShakeEffect.gameObject.SetActive(false);
		}

		protected override void SpinChanged()
		{
			base.SpinChanged();
			
			if (SpinCounterText != null)
			{
				SpinCounterText.text = SpinCount.ToString();
			}
			
			// A spin added while the wheel turns waits for the end of that spin.
			if (Button != null)
				Button.interactable = SpinCount > 0 && !spinning;
		}

		protected virtual void OnEnable()
		{
			// Refreshes the counter text and the button state from the loaded count.
			SpinChanged();
		}

		protected virtual void OnDisable()
		{
			ResetWheel();
			if (this.SpinWheelComplete != null) this.SpinWheelComplete.Invoke();
		}

		public virtual void SpinWheel()
		{
			if(Wheel == null)
			{
				Debug.LogWarning("Wheel GameObject is missing");
				return;
			}
			ResetAllItemEffects();

			if (this.Button != null)
				this.Button.interactable = false;
			spinning = true;

			
			if (!this.DebugWheel)
				this.CurrentItem = GetGenerateItem();
		
			// The target is a random point inside the prize's slice minus totalSpins full turns.
			// With 8 items, CurrentItem 3 and 60 turns, it lands between -21465 and -21420
			// degrees.
			float wheelAngle = this.ItemAngle * this.CurrentItem; 
			wheelAngle += UnityEngine.Random.Range(0f, this.ItemAngle);
			wheelAngle -= 360f * this.totalSpins;

			this.PlaySpinEffect(wheelAngle);
			this.audioSource.Play();

			if (this.SpinWheelStarted != null) this.SpinWheelStarted.Invoke();
			spinCounter++;
		}

		protected void TweenWheelToMidPoint()
		{
			float wheelAngle = this.ItemAngle * this.CurrentItem;
			// Centre of the won slice, for example 157.5 degrees for item 3 of 8. The default
			// rotate mode takes the short way there after a one-second pause.
			wheelAngle += ItemAngle / 2;

			Vector3 pos = new Vector3(0, 0, wheelAngle);
			this.wheeltween[0] = this.Wheel.transform.DORotate(pos, 1f)
				.SetDelay(1)
				.SetUpdate(true);
		}

		protected virtual void PlaySpinEffect(float wheelAngle)
		{
			Vector3 pos = new Vector3(0, 0, wheelAngle);
			// FastBeyond360 makes the tween travel the full negative angle, so the wheel really
			// turns totalSpins times before stopping.
			this.wheeltween[0] = this.Wheel.transform.DORotate(
				pos, 
				this.duration, 
				RotateMode.FastBeyond360)
				.SetEase(this.EaseType)
				.OnComplete(this.OnSpinWheelComplete)
				.SetUpdate(true);
			
		}

		protected virtual void OnSpinOverDriveEffect(bool active)
		{
		}

		protected virtual void OnSpinWheelComplete()
		{
			// Cleared first so the SpinChanged calls raised by GetReward and ItemClaimed can
			// re-enable the button.
			spinning = false;
			audioSource.PlayOneShot(CompleteWheelSound, 1f);
			// The reward is granted before the popup, which shows what it gave, and before
			// ItemClaimed, so a free-spin prize adds to the count before one spin is taken off.
			WheelItems[this.CurrentItem].GetReward();
			if (this.TextShakeEffect != null)
			{
				this.TextShakeEffect.gameObject.SetActive(true);
				this.TextShakeEffect.SetTextValue(WheelItems[this.CurrentItem].PopupMessage);
			}
			
			WheelItems[this.CurrentItem].PlayWinningEffect();
			
			TweenWheelToMidPoint();
			// Takes one spin off and records this item, so the next draw weights it down.
			ItemClaimed(this.CurrentItem);

			if (this.SpinWheelComplete != null) this.SpinWheelComplete.Invoke();
			Save();
			SpinChanged();
		}

		
		protected void ResetAllItemEffects()
		{
			for (int i = 0; i < WheelItems.Length; i++)
			{
				if (WheelItems[i] != null)
					WheelItems[i].ResetEffect();
			}
		}

		protected void ResetWheel()
		{
			spinning = false;
			if(this.TextShakeEffect != null) this.TextShakeEffect.gameObject.SetActive(false);
			if(this.audioSource != null) this.audioSource.Stop();
			ResetAllItemEffects();
			// ResetWheel requires Wheel and WheelImage to be assigned.
			Wheel.transform.localScale = Vector3.one * this.StartScale;
			this.WheelImage.color = Color.white;
			// spinning was cleared above, so only the remaining count decides.
			if (this.Button != null) this.Button.interactable = SpinCount > 0;

			foreach (Tween tween in this.wheeltween)
			{
				// Kill(false) skips OnComplete, so a killed rotation never reaches
				// OnSpinWheelComplete.
				if(tween != null) tween.Kill(false);
			}
		}
	}
}
