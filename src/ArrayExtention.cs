/// <summary>
/// Contains for arrays, used by both interfaces.
/// </summary>
public static class ArrayExtention {
	public static bool Contains<T>(this T[] tableau, T valeur) {
		return System.Array.IndexOf (tableau, valeur) >= 0;
	}
}
