// Game-wide settings of the car game, read when a car-game scene wakes; one shared instance.
public class TCS_Properties
{
	public static readonly TCS_Properties Instance = new TCS_Properties();

	public float timeScale = 1f;
}
