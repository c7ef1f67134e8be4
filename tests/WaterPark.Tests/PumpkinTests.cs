/*
 * Checks the park's pumpkin hunt: found pumpkins are counted, saved under Pumpkin1 to Pumpkin5,
 * shown on the collector's canvas and icons, paid for once, and remembered across a scene reload,
 * and a hint picture appears only after a watched video. PumpkinScene.Park builds the loading
 * screen, collector and player inactive and activates each only after its fields and children are
 * set, so their Awake and OnEnable see complete objects. WalkTo moves the player onto one
 * pumpkin's trigger and steps frames before the tests read the canvas text, icon colours and saved
 * keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneBuilder;

// The park's pumpkin hunt: the player, the collector with its canvas and hint picture, the five
// pumpkin icons (named by the pumpkins' last character) and the five pumpkins.
static class PumpkinScene
{
	public static PlayerManager Park()
	{
		Obj("BlackScreen", null, "BlackScreen").AddComponent<Image>();
		GameObject screen = Obj("Loading Screen");
		screen.SetActive(false);
		LoadingScreen ls = screen.AddComponent<LoadingScreen>();
		Fill(ls);
		// The object is renamed so that GameObject.Find("Loading") in the hint test reaches it.
		// Find returns only active objects, so a null there means the overlay was hidden.
		Get<GameObject>(ls, "Loading").name = "Loading";
		screen.SetActive(true);

		GameObject collector = Obj("Collector");
		collector.SetActive(false);
		HelloweenCollector hc = collector.AddComponent<HelloweenCollector>();
		Fill(hc);
		Make<Text>("Text", hc.PumkinCanvas.transform);
		Make<RawImage>("Picture", hc.picture.transform);
		hc.PumkinCanvas.SetActive(false);
		collector.SetActive(true);
		// Icon i starts black and pumpkin i sits at x = 10·i, so WalkTo(player, 3) puts the player
		// at x = 30, on Pumpkin3 alone.
		for (int i = 1; i <= 5; i++)
		{
			Make<RawImage>(i.ToString()).color = Color.black;
			GameObject pumpkin = Obj("Pumpkin" + i);
			pumpkin.transform.position = new Vector3(i * 10, 0, 0);
			pumpkin.AddComponent<BoxCollider>().isTrigger = true;
			pumpkin.AddComponent<PumpkinGame>();
		}

		GameObject player = Obj("Player", null, "Player");
		player.SetActive(false);
		PlayerManager pm = player.AddComponent<PlayerManager>();
		// A kinematic rigidbody lets the player's collider raise trigger events with the pumpkins
		// without the player falling.
		pm.PlayerToggleRigidbody = player.AddComponent<Rigidbody>();
		pm.PlayerToggleRigidbody.isKinematic = true;
		pm.PlayerColliderToggle = player.AddComponent<BoxCollider>();
		Fill(pm);
		pm.flyScript.hero = new GameObject[0]; // no flying hero in this park
		pm.Arrow.AddComponent<Arrow>();
		Fill(pm.Arrow.GetComponent<Arrow>());
		Fill(pm.dayNightHandler);
		Get<Canvas>(pm, "canvas").gameObject.AddComponent<Animation>();
		player.SetActive(true);
		return pm;
	}

	public static void WalkTo(PlayerManager player, int pumpkin)
	{
		player.transform.position = new Vector3(pumpkin * 10, 0, 0);
		EngineLoop.RunFrame(1f / 60f);
		EngineLoop.RunFrame(1f / 60f);
	}
}

public class PumpkinTests : EngineTest
{
	static HelloweenCollector Collector => Object.FindObjectOfType<HelloweenCollector>();
	static string Shown => Collector.PumkinCanvas.GetComponentInChildren<Text>().text;

	[Fact]
	public void FoundPumpkinsCountAndTheFifthPaysFifty()
	{
		PlayerManager player = PumpkinScene.Park();
		HelloweenCollector collector = Collector;
		// A cart finds nothing, and the player's second collider does not count the pumpkin twice.
		EffectScene.Body("Cart", new Vector3(10, 0, 0), false);
		player.gameObject.AddComponent<BoxCollider>();
		Run(0.1f);
		Assert.Equal(0, collector.count);
		PumpkinScene.WalkTo(player, 1);
		Assert.Equal(1, PlayerPrefs.GetInt("Pumpkin1"));
		Assert.True(collector.PumkinCanvas.activeSelf);
		Assert.Equal("FOUND 1/5 PUMPKINS", Shown);
		// The found icon is compared with components of 255, as the assertion expects, which is
		// not Color.white.
		Assert.Equal(new Color(255, 255, 255, 255), GameObject.Find("1").GetComponent<RawImage>().color);
		Assert.Null(GameObject.Find("Pumpkin1"));
		Assert.Equal(Color.black, GameObject.Find("2").GetComponent<RawImage>().color);

		// After all five, cash is 90, the starting 40 plus the 50 reward. It is still 90 once the
		// reward text shows after 4 s, so the 50 is paid once.
		for (int i = 2; i <= 5; i++) PumpkinScene.WalkTo(player, i);
		Assert.Equal(90, PlayerPrefs.GetInt("Cash"));
		Assert.Equal("90", Get<Text>(player, "Cash_Text").text);
		Assert.Equal("FOUND 5/5 PUMPKINS", Shown);
		Run(4.1f);
		Assert.Equal("REWARDED: 50 COINS", Shown);
		Assert.Equal(90, PlayerPrefs.GetInt("Cash"));
		NoScriptErrors();
	}

	[Fact]
	public void FoundPumpkinsAreRememberedOnTheNextVisit()
	{
		EngineLoop.SetScenes("GamePlayDupe");
		// Every load of the scene rebuilds the park through this handler, so the reload below gets
		// fresh objects that read the saved keys.
		SceneManager.sceneLoaded += (s, m) => PumpkinScene.Park();
		// Pumpkins 2 and 4 are marked found before the build, so the collector starts at 2 and
		// those pumpkins are already gone.
		PlayerPrefs.SetInt("Pumpkin2", 1);
		PlayerPrefs.SetInt("Pumpkin4", 1);
		PlayerManager player = PumpkinScene.Park();
		EngineLoop.RunFrame(Frame);
		Assert.Equal(2, Collector.count);
		Assert.Equal("FOUND 2/5 PUMPKINS", Shown);
		Assert.Null(GameObject.Find("Pumpkin4"));
		Assert.NotNull(GameObject.Find("Pumpkin3"));
		Assert.Equal(new Color(255, 255, 255, 255), GameObject.Find("4").GetComponent<RawImage>().color);

		foreach (int i in new[] { 1, 3, 5 }) PumpkinScene.WalkTo(player, i);
		Assert.Equal(90, PlayerPrefs.GetInt("Cash"));

		SceneManager.LoadScene("GamePlayDupe");
		// After the reload all five keys are set. The first frame still shows 5/5, the next frame
		// has no collector, and cash stays 90.
		EngineLoop.RunFrame(Frame);
		Assert.Equal("FOUND 5/5 PUMPKINS", Shown);
		EngineLoop.RunFrame(Frame);
		Assert.Null(Collector);
		Assert.Equal(90, PlayerPrefs.GetInt("Cash"));
		Assert.Null(GameObject.Find("Pumpkin1"));
		NoScriptErrors();
	}

	[Fact]
	public void AHintPictureIsShownOnlyAfterAWatchedVideo()
	{
		MiniGameScenes.Ads();
		PumpkinScene.Park();
		var hint = new Texture2D(4, 4);
		Resources.Register("3", hint);
		Resources.Register("1", new Texture2D(4, 4));
		RawImage picture = Collector.picture.GetComponentInChildren<RawImage>();
		Run(0.1f);

		// The overlay shows at once. After the video, the texture registered under the pumpkin's
		// number fills the picture and the overlay hides.
		Collector.ShowHint(3);
		Assert.True(GameObject.Find("Loading").activeSelf);
		Run(0.1f);
		Assert.Same(hint, picture.texture);
		Assert.Null(GameObject.Find("Loading"));

		// With ads off no video plays, so the picture keeps hint 3 rather than taking texture 1.
		Heyzap.HeyzapAds.AdsOff = true;
		Collector.ShowHint(1);
		Run(0.1f);
		Assert.Same(hint, picture.texture);
		Assert.Null(GameObject.Find("Loading"));
		NoScriptErrors();
	}
}
