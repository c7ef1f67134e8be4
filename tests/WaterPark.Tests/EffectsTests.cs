/*
 * Checks the park's small effect, sound, trigger and helper components one at a time. EffectScene
 * builds each subject on an inactive object and lets a setup action fill its fields. It then
 * activates the object, so the component's Awake and OnEnable see those fields. Body makes trigger
 * colliders or kinematic bodies for the trigger tests, and Point makes a marker at (x, 0, 0). Each
 * test advances the engine with RunFrame, RunFrames or Run, then asserts on transforms, colours,
 * audio sources and animator state.
 */
using System;
using IxdaRen.DynamicWaterSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Effects;
using Xunit;
using static SceneBuilder;
using Object = UnityEngine.Object;

// Small scene pieces for the effects: an object built inactive, set up, then woken.
static class EffectScene
{
	/// <summary>
	/// setup may be null, as for the bare Arena. Position and tag are both set before waking.
	/// </summary>
	public static T Woken<T>(string name, Action<T> setup, Vector3 at = default, string tag = null) where T : Component
	{
		GameObject go = Obj(name, null, tag);
		go.transform.position = at;
		go.SetActive(false);
		T c = go.AddComponent<T>();
		setup?.Invoke(c);
		go.SetActive(true);
		return c;
	}

	// A collider, made a trigger, or a kinematic body that can enter triggers.
	public static GameObject Body(string name, Vector3 at, bool trigger, string tag = null)
	{
		GameObject go = Obj(name, null, tag);
		go.transform.position = at;
		go.AddComponent<BoxCollider>().isTrigger = trigger;
		// The non-trigger gets a kinematic Rigidbody because Unity raises trigger events only when
		// one of the two colliders has a Rigidbody.
		if (!trigger) go.AddComponent<Rigidbody>().isKinematic = true;
		return go;
	}

	public static Transform Point(float x) => Obj("Point").transform.With(t => t.position = new Vector3(x, 0, 0));

	/// <summary>
	/// Runs the action on the transform and returns it, so Point can set the position within one
	/// expression.
	/// </summary>
	static Transform With(this Transform t, Action<Transform> a) { a(t); return t; }
}

public class EffectsTests : EngineTest
{
	/// <summary>
	/// One frame after the move lets the physics step raise the trigger events that the tests
	/// check.
	/// </summary>
	static void Move(GameObject go, Vector3 to) { go.transform.position = to; EngineLoop.RunFrame(Frame); }

	[Fact]
	public void FxPoolPlaysItsNextEffectRoundRobin()
	{
		ParticleSystem[] fx = null;
		QuickFXPool pool = EffectScene.Woken<QuickFXPool>("FX", p =>
		{
			fx = new[] { Make<ParticleSystem>("A", p.transform), Make<ParticleSystem>("B", p.transform) };
			Set(p, "FXPool", fx);
		});
		// A second pool is woken to check that the first stays as Instance and the duplicate's
		// object is destroyed.
		EffectScene.Woken<QuickFXPool>("FX2", p => { });
		EngineLoop.RunFrame(Frame);
		Assert.Same(pool, QuickFXPool.Instance);
		Assert.Null(GameObject.Find("FX2"));

		// Each PlayFX moves the next effect in turn to the point and plays it: A goes to 1, B to
		// 2, then A again to 3 while B stays at 2.
		pool.PlayFX(EffectScene.Point(1));
		Assert.True(fx[0].isPlaying && !fx[1].isPlaying);
		Near(new Vector3(1, 0, 0), fx[0].transform.position);
		pool.PlayFX(EffectScene.Point(2));
		Assert.True(fx[1].isPlaying);
		Near(new Vector3(2, 0, 0), fx[1].transform.position);
		pool.PlayFX(EffectScene.Point(3));
		Near(new Vector3(3, 0, 0), fx[0].transform.position);
		Near(new Vector3(2, 0, 0), fx[1].transform.position);
		NoScriptErrors();
	}

	[Fact]
	public void FadeAndScaleEffectsComeInGoOutAndHide()
	{
		Image image = Make<Image>("Image");
		FadeInFadeOutImage fade = EffectScene.Woken<FadeInFadeOutImage>("Fade", f =>
		{
			f.Graphics = new Graphic[] { image };
			f.StartColor = Color.red;
			f.EndColor = Color.clear;
			f.StartFadeDelay = 1;
		});
		// In after its 1 s delay, out after the default 5 s one.
		Run(1.05f);
		// Just past the delay, the fade is under way but has not yet reached red.
		Assert.NotEqual(Color.red, image.color);
		Run(1f);
		Assert.Equal(Color.red, image.color);
		Run(5.5f);
		// At 7.55 s the object is still up; by 8.15 s it has faded to clear and hidden itself.
		Assert.True(fade.gameObject.activeSelf);
		Run(0.6f);
		Assert.Equal(Color.clear, image.color);
		Assert.False(fade.gameObject.activeSelf);
		// Re-enabling restarts the whole sequence, so the image is red again 2.05 s later.
		fade.gameObject.SetActive(true);
		Run(2.05f);
		Assert.Equal(Color.red, image.color);

		// Scaling runs on unscaled time, so it plays in a paused game.
		Time.timeScale = 0;
		ScaleInScaleOutObject pop = EffectScene.Woken<ScaleInScaleOutObject>("Pop", p =>
		{
			p.Object = Obj("Badge", p.transform).transform;
			p.EndScale = 0;
			p.EndScaleDelay = 1;
			p.EndDuration = 2;
		});
		// The badge starts at zero scale and is full 1.05 s later. It still shows at 3.05 s and
		// has shrunk to zero and hidden itself by 4.05 s, after the 1 s end delay and 2 s of
		// shrinking.
		Assert.Equal(Vector3.zero, pop.Object.localScale);
		Run(1.05f);
		Near(Vector3.one, pop.Object.localScale);
		Run(2f);
		Assert.True(pop.gameObject.activeSelf);
		Run(1f);
		Near(Vector3.zero, pop.Object.localScale);
		Assert.False(pop.gameObject.activeSelf);
		NoScriptErrors();
	}

	[Fact]
	public void TestScriptFadesItsFirstButtonInAndStops()
	{
		Image b1 = Make<Image>("B1");
		EffectScene.Woken<TestScript>("Test", t => t.b1 = b1.gameObject);
		// The alpha is half at 0.55 s and full by 1.55 s, and it is still full half a second
		// later, so the fade stops instead of repeating.
		Run(0.55f);
		Assert.Equal(0.5f, b1.color.a, 3);
		Run(1f);
		Assert.Equal(1f, b1.color.a, 3);
		Assert.Equal(1f, b1.color.r, 3);
		Run(0.5f);
		Assert.Equal(1f, b1.color.a, 3);
		NoScriptErrors();
	}

	[Fact]
	public void SoundManagerLoopsSwimAndTrainButNotSlide()
	{
		SoundManager sm = EffectScene.Woken<SoundManager>("Sound", s =>
		{
			s.gameObject.AddComponent<AudioSource>();
			Fill(s);
			// A child named Wind is what Play_Wind_Sound switches.
			Obj("Wind", s.transform);
		});
		AudioSource a = sm.GetComponent<AudioSource>();
		Assert.Same(sm, SoundManager.Instance);

		// Swimming first plays the splash as a one-shot, then within 2 s the swim clip as a loop.
		sm.Play_Swim_Sound();
		Assert.Same(sm.SplashSound, a.lastOneShot);
		Run(2f);
		Assert.True(a.isPlaying && a.loop);
		Assert.Same(sm.SwimingSound, a.clip);
		// Turn_Off stops the source and clears its loop flag.
		sm.Turn_Off();
		Assert.False(a.isPlaying || a.loop);

		sm.PlaySlideSound();
		Assert.True(a.isPlaying && !a.loop);
		// With no coin clip set, PlayCoinSound leaves the slide playing and adds no one-shot, so
		// the last one-shot is still the splash.
		sm.CoinSound = null;
		sm.PlayCoinSound();
		Assert.True(a.isPlaying);
		Assert.Same(sm.SplashSound, a.lastOneShot);
		// The obstacle sound stops the running clip, plays as a one-shot and sets the pitch
		// somewhere in 0.9–1.1.
		sm.PlayObstacleSound();
		Assert.False(a.isPlaying);
		Assert.Same(sm.ObstacleSound, a.lastOneShot);
		Assert.InRange(a.pitch, 0.9f, 1.1f);

		sm.Play_Train_Sound();
		Assert.True(a.isPlaying && a.loop);
		Assert.Same(sm.TrainSound, a.clip);
		sm.Play_Wind_Sound(false);
		Assert.False(sm.transform.GetChild(0).gameObject.activeSelf);
		NoScriptErrors();
	}

	[Fact]
	public void TriggersReactOnlyToWhatTheyWaitFor()
	{
		HitEffect hit = EffectScene.Woken<HitEffect>("Hitter", h =>
		{
			h.gameObject.AddComponent<AudioSource>();
			Fill(h);
		});
		// The hitter gets its own collider and kinematic body after waking, so it can take part in
		// trigger events.
		hit.gameObject.AddComponent<BoxCollider>();
		hit.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		GameObject target = EffectScene.Body("Target", new Vector3(10, 0, 0), true, "HitObject");
		GameObject stranger = EffectScene.Body("Stranger", new Vector3(20, 0, 0), true);
		EngineLoop.RunFrame(Frame);
		// An untagged body passing over it sets nothing off. A body tagged HitObject starts the
		// particles, plays the hit sound and is hidden.
		Move(stranger, Vector3.zero);
		Assert.False(hit.particle.isPlaying);
		Move(target, Vector3.zero);
		Assert.True(hit.particle.isPlaying);
		Assert.Same(hit.hitsound, hit.GetComponent<AudioSource>().lastOneShot);
		Assert.False(target.activeSelf);
		GameObject second = EffectScene.Body("Second", new Vector3(30, 0, 0), true, "HitObject");
		Move(second, Vector3.zero);
		Assert.False(second.activeSelf);

		// The player starts with the animator's water flag set; the exit and the gate are separate
		// triggers 100 and 200 up.
		GameObject player = EffectScene.Body("Player", new Vector3(0, 50, 0), false, "Player");
		Animator animator = player.AddComponent<Animator>();
		animator.SetBool("water", true);
		EffectScene.Body("Exit", new Vector3(0, 100, 0), true).AddComponent<WaterExit>();
		int entered = 0;
		TriggerEnterEvent gate = EffectScene.Body("Gate", new Vector3(0, 200, 0), true).AddComponent<TriggerEnterEvent>();
		gate.OnTriggerEnterEvent = new UnityEvent();
		gate.OnTriggerEnterEvent.AddListener(() => entered++);
		// Entering the exit clears water without firing the gate's event; only entering the gate
		// raises entered to 1.
		Move(player, new Vector3(0, 100, 0));
		Assert.False(animator.GetBool("water"));
		Assert.Equal(0, entered);
		Move(player, new Vector3(0, 200, 0));
		Assert.Equal(1, entered);
		NoScriptErrors();
	}

	[Fact]
	public void SwimRingKnowsItsWaterAndCarriesThePlayer()
	{
		Camera cam = Obj("Camera", null, "MainCamera").AddComponent<Camera>();
		GameObject player = Obj("Player", null, "Player");
		Obj("Eyes", player.transform).transform.localPosition = new Vector3(0, 1.5f, 0);
		GameObject pool = EffectScene.Body("Pool", new Vector3(0, 2, 0), true, "DynamicWater");
		pool.AddComponent<DynamicWater>();
		// The pool's box is 10 × 4 × 10 centred at y = 2, so it covers x and z from -5 to 5; the
		// ring starts outside at x = 50.
		pool.GetComponent<BoxCollider>().size = new Vector3(10, 4, 10);
		GameObject ring = EffectScene.Body("Ring", new Vector3(50, 2, 0), false, "SwimRing");
		WaterDetector detector = ring.AddComponent<WaterDetector>();
		EngineLoop.RunFrame(Frame);
		Assert.Equal(float.NegativeInfinity, detector.GetWaterLevel(Vector3.zero));

		// Inside the pool the level reads 2. The player is carried to the ring, and the main
		// camera is parented to the player at the Eyes height, 2 + 1.5 = 3.5.
		Move(ring, new Vector3(1, 2, 0));
		Assert.Equal(2f, detector.GetWaterLevel(1, 0));
		Near(new Vector3(1, 2, 0), player.transform.position);
		Assert.Same(player.transform, cam.transform.parent);
		Near(new Vector3(1, 3.5f, 0), cam.transform.position);

		// Leaving clears Water, and the other GetWaterLevel overloads return negative infinity
		// again.
		Move(ring, new Vector3(50, 2, 0));
		Assert.Null(detector.Water);
		Assert.Equal(float.NegativeInfinity, detector.GetWaterLevel(1, 2, 3));
		NoScriptErrors();
	}

	[Fact]
	public void ScrollingAndTurningFollowFrameTime()
	{
		var shared = new Material((Shader)null);
		WaterScrollUVs water = EffectScene.Woken<WaterScrollUVs>("Water", w => w.mat = new Material((Shader)null));
		MeshRenderer other = Make<MeshRenderer>("Other");
		other.sharedMaterial = shared;
		// Blob and Other share one material. a starts at a 30° yaw and b unrotated before
		// ResetRotation is woken with both.
		EffectScene.Woken<BlobScrollUVs>("Blob", b => b.gameObject.AddComponent<MeshRenderer>().sharedMaterial = shared);
		Rotate spin = EffectScene.Woken<Rotate>("Spin", r => r.rotationSpeed = new Vector3(0, 90, 0));
		Transform a = Obj("A").transform, b = Obj("B").transform;
		a.rotation = Quaternion.Euler(0, 30, 0);
		EffectScene.Woken<ResetRotation>("Reset", r => r.Items = new[] { a, b });
		// SpeedMultiplier is static, so the finally block puts it back to 1 even if the frames
		// throw.
		WaterScrollUVs.SpeedMultiplier = 0.5f;
		try { EngineLoop.RunFrames(10, 0.1f); }
		finally { WaterScrollUVs.SpeedMultiplier = 1; }

		// Ten frames of 0.1 s make 1 s: the water scrolls to 2 at half speed, the blob to 5, and
		// the 90°/s spin reaches 90°.
		Assert.Equal(2f, water.mat.GetTextureOffset("_MainTex").y, 3);
		Assert.Equal(5f, Object.FindObjectOfType<BlobScrollUVs>().GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex").y, 3);
		// Blob's scrolling must leave the shared material alone, so Other still sees a zero
		// offset.
		Assert.Equal(Vector2.zero, other.sharedMaterial.GetTextureOffset("_MainTex"));
		Assert.Equal(90f, spin.transform.localEulerAngles.y, 2);
		// After one frame both items are back at a's starting 30° yaw, b included even though it
		// started unrotated.
		a.rotation = b.rotation = Quaternion.Euler(45, 0, 0);
		EngineLoop.RunFrame(Frame);
		Assert.True(a.rotation == Quaternion.Euler(0, 30, 0) && b.rotation == a.rotation);
		NoScriptErrors();
	}

	[Fact]
	public void TimersTurnObjectsOnAndShakeAndChangeCrowdAnimations()
	{
		GameObject sign = Obj("Sign");
		sign.SetActive(false);
		EffectScene.Woken<TurnObjectsOn>("TurnOn", t => t.Objects = new[] { sign });
		Text label = Make<Text>("Label");
		label.transform.localPosition = new Vector3(1, 1, 0);
		TextShakeEffect shake = EffectScene.Woken<TextShakeEffect>("Shake", s => { s.TextObjects = new[] { label, null }; s.MaxScakeX = 2; s.MaxScakeY = 3; });
		PeopleController person = EffectScene.Woken<PeopleController>("Person", p =>
		{
			p.gameObject.AddComponent<Animator>();
			p.animNames = new[] { "Idle", "Wave" };
		});
		// At 4.9 s the sign is still off, and the label has moved at most 2 in x and 3 in y from
		// (1, 1).
		Run(4.9f);
		Assert.False(sign.activeSelf);
		Vector3 at = label.transform.localPosition;
		Assert.InRange(at.x, 1f, 3f);
		Assert.InRange(at.y, 1f, 4f);
		AnimatorStateInfo state = person.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		Assert.True(state.IsName("Idle") || state.IsName("Wave"));
		// By 5.2 s the sign is on. Hidden again, it comes back on within the next 5 s, so the
		// timer repeats.
		Run(0.3f);
		Assert.True(sign.activeSelf);
		Assert.True(person.timer > 0.5f); // picked again after 3 to 5 s
		sign.SetActive(false);
		Run(5f);
		Assert.True(sign.activeSelf);

		shake.SetTextValue("Boo");
		Assert.Equal("Boo", label.text);
		// The target is 50 up, yet the forward is exactly +x, so the person turns along the ground
		// only.
		person.SetTarget(new Vector3(10, 50, 0));
		Near(Vector3.right, person.transform.forward);
		NoScriptErrors();
	}

	[Fact]
	public void EventListenersReactUntilDestroyed()
	{
		Animator rider = Make<Animator>("Rider");
		SurferStandUp surfer = rider.gameObject.AddComponent<SurferStandUp>();
		GameObject environment = Obj("Environment");
		TurnOffEnvironment off = EffectScene.Woken<TurnOffEnvironment>("Off", t => t.Environment = environment);
		// Both components listen to static EventManager events: StartSlide sets the rider's Stand
		// flag and TurnOffEnvironment hides the environment.
		EventManager.StartSlide();
		EventManager.TurnOffEnvironment();
		Assert.True(rider.GetBool("Stand"));
		Assert.False(environment.activeSelf);

		// Destroy takes effect at the end of the frame, so one frame is run before the events are
		// raised again.
		Object.Destroy(off.gameObject);
		Object.Destroy(surfer);
		EngineLoop.RunFrame(Frame);
		environment.SetActive(true);
		rider.SetBool("Stand", false);
		// The destroyed listeners no longer react: the environment stays shown and Stand stays
		// false.
		EventManager.TurnOffEnvironment();
		EventManager.StartSlide();
		Assert.True(environment.activeSelf);
		Assert.False(rider.GetBool("Stand"));
		NoScriptErrors();
	}

	[Fact]
	public void EveryButtonOfALoadedSceneClicks()
	{
		EngineLoop.SetScenes("Menu", "Shop");
		// Each load adds a Buy button, so the button in the new scene was never seen by the
		// clicker before the load.
		SceneManager.sceneLoaded += (s, m) => Make<Button>("Buy");
		ButtonCLick clicker = EffectScene.Woken<ButtonCLick>("Clicker", c => c.click = new AudioClip("click", 0.1f));
		EngineLoop.RunFrame(Frame);
		SceneManager.LoadScene("Shop");
		EngineLoop.RunFrame(Frame);
		// The clicker is expected to survive the scene load.
		Assert.True(clicker != null);
		Button buy = Object.FindObjectOfType<Button>();
		buy.onClick.Invoke();
		// The click plays through an AudioSource on the button itself.
		Assert.Same(clicker.click, buy.GetComponent<AudioSource>().lastOneShot);
		NoScriptErrors();
	}

	[Fact]
	public void MaterialFactoryKeepsOneMaterialPerShader()
	{
		Shader bloom = Shader.Register("Hidden/Post FX/Bloom");
		var factory = new MaterialFactory();
		Material m = factory.Get("Hidden/Post FX/Bloom");
		Assert.Equal("PostFX - Bloom", m.name);
		Assert.Same(bloom, m.shader);
		// A second Get with the same name returns the same instance, and a shader that was never
		// registered throws ArgumentException.
		Assert.Same(m, factory.Get("Hidden/Post FX/Bloom"));
		Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));

		// Dispose destroys the cached material, which is gone after the frame, and the next Get
		// builds a new one.
		factory.Dispose();
		EngineLoop.RunFrame(Frame);
		Assert.True(m == null);
		Assert.NotSame(m, factory.Get("Hidden/Post FX/Bloom"));
	}

	[Fact]
	public void WheelSpinBlursUpToItsLimit()
	{
		MeshRenderer blur = Make<MeshRenderer>("Blur");
		blur.sharedMaterial = new Material((Shader)null);
		ExampleWheelController wheel = EffectScene.Woken<ExampleWheelController>("Wheel", w =>
		{
			w.gameObject.AddComponent<Rigidbody>().useGravity = false;
			w.acceleration = 50;
			w.motionVectorRenderer = blur;
		});
		Input.SetKey(KeyCode.UpArrow, true);
		EngineLoop.RunFrames(2, 0.1f);
		// After two 0.1 s frames with Up held, the motion amount is small; a second later it is
		// held at 0.25, while the wheel spins faster than 25 rad/s about -x.
		Assert.InRange(blur.material.GetFloat("_MotionAmount"), 0.001f, 0.2f);
		Run(1f);
		Assert.Equal(0.25f, blur.material.GetFloat("_MotionAmount"));
		Assert.True(wheel.GetComponent<Rigidbody>().angularVelocity.x < -25f);
		NoScriptErrors();
	}

	[Fact]
	public void AssignedLimbsFollowTheirIKTargets()
	{
		Transform hand = Obj("Grip").transform, foot = Obj("Step").transform;
		Animator animator = EffectScene.Woken<Animator>("Rider", a =>
		{
			// The IK component is added inside setup, so it wakes together with the animator; only
			// LeftHand and RightFoot get targets.
			SetLimbsIKPos ik = a.gameObject.AddComponent<SetLimbsIKPos>();
			ik.LeftHand = hand;
			ik.RightFoot = foot;
		});
		hand.position = new Vector3(1, 2, 3);
		EngineLoop.RunFrame(Frame);
		Assert.Equal(new Vector3(1, 2, 3), animator.GetIKPosition(AvatarIKGoal.LeftHand));
		// Assigned limbs get full weight and unassigned ones zero.
		Assert.Equal(1f, animator.GetIKPositionWeight(AvatarIKGoal.RightFoot));
		Assert.Equal(0f, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
		// The IK position follows the target again on the next frame.
		hand.position = new Vector3(4, 5, 6);
		EngineLoop.RunFrame(Frame);
		Assert.Equal(new Vector3(4, 5, 6), animator.GetIKPosition(AvatarIKGoal.LeftHand));
		NoScriptErrors();
	}

	[Fact]
	public void PickerSpawnPointAndListHooks()
	{
		Camera cam = Make<Camera>("Camera");
		cam.gameObject.AddComponent<CameraBgColor>();
		cam.backgroundColor = Color.blue;
		ColorPicker picker = EffectScene.Woken<ColorPicker>("Picker", p => p.receiver = cam.gameObject);
		EngineLoop.RunFrame(Frame);
		// On waking, the picker takes its colour from the receiver camera's background;
		// NotifyColor pushes a colour back to that camera.
		Assert.Equal(Color.blue, picker.color);
		picker.NotifyColor(Color.red);
		Assert.Equal(Color.red, cam.backgroundColor);

		Transform spot = EffectScene.Point(7);
		spot.rotation = Quaternion.Euler(0, 90, 0);
		SlideSpawn spawn = EffectScene.Woken<SlideSpawn>("Spawn", s =>
		{
			Set(s, "ItemPositions", new[] { EffectScene.Point(1), spot });
			Set(s, "Item", Obj("Item"));
		});
		// SetPosition(1) copies the position and the 90° rotation of the second point, at x = 7,
		// onto Item.
		spawn.SetPosition(1);
		GameObject item = GameObject.Find("Item");
		Near(spot.position, item.transform.position);
		Assert.True(item.transform.rotation == spot.rotation);

		WhatsNew news = EffectScene.Woken<WhatsNew>("News", n => n.scrollRect = Make<ScrollRect>("List", n.transform));
		news.scrollRect.verticalNormalizedPosition = 0.2f;
		// Re-enabling the list scrolls it back to the top, position 1.
		news.gameObject.SetActive(false);
		news.gameObject.SetActive(true);
		Assert.Equal(1f, news.scrollRect.verticalNormalizedPosition);
		NoScriptErrors();
	}
}
