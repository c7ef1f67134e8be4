using UnityEngine;

public static class ArrayExtensions
{
	/// <summary>
	/// Shuffles the array in place (Fisher-Yates).
	/// </summary>
	public static void Shuffle<T>(this T[] array)
	{
		for (int i = array.Length - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T item = array[i];
			array[i] = array[j];
			array[j] = item;
		}
	}
}
