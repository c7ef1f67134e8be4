using UnityEngine;

public class Coin : MonoBehaviour
{
	/// <summary>
	/// Hides the coin and plays the pooled pick-up effect where it was.
	/// </summary>
	public void Collect()
	{
		QuickFXPool.Instance.PlayFX(transform);
		gameObject.SetActive(false);
	}
}
