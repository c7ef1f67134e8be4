using UnityEngine;

// Game-wide settings of the car game, read when a car-game scene wakes; one shared instance, back to defaults on an engine reset.
public class TCS_Properties
{
	static TCS_Properties instance;
	public static TCS_Properties Instance
	{
		get
		{
			if (instance == null)
				instance = new TCS_Properties();
			return instance;
		}
	}

	static TCS_Properties()
	{
		EngineLoop.Resetting += () => instance = null;
	}

	public float timeScale = 1f;
}
