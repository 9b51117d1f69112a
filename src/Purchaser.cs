using UnityEngine.Purchasing;

/// <summary>
/// The billing store, once one is set up. Nothing in the game sets one up here, so the full-game
/// price label keeps its text and the full game stays locked.
/// </summary>
public static class Purchaser
{
	public static IStoreController m_StoreController;
	public static string fullGameProductID = "full_game";

	public static bool IsInitialized()
	{
		return m_StoreController != null;
	}
}
