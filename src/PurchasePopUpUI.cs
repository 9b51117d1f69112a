/*
 * Drives a purchase popup: Start shows the full-game product's localized price once the store is
 * initialized, ToggleScreenSize moves the video player between a small and a large anchor, and
 * Hide returns the menu to the level screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Purchasing;

public class PurchasePopUpUI : MonoBehaviour
{
	public Transform minPlayerSize;
	public Transform maxPlayerSize;

	public Transform minToggleSize;
	public Transform maxToggleSize;

	public Texture minimizeIcon;
	public Texture maximizeIcon;

	public UITexture screenSizeToggleBtn;
	public VideoPlayer videoPlayer;

	bool maximized;
	public GameObject levelScreen;
	public UILabel price;

	public GameObject content;
	public GameObject videoCam;

	private void Start()
	{
		// If the purchaser isn't initialized, the price label keeps whatever text it already had.
		if(Purchaser.IsInitialized())
		{
			Product prod = Purchaser.m_StoreController.products.WithID ( Purchaser.fullGameProductID );
			price.text = prod.metadata.localizedPriceString;
		}

		videoPlayer.aspectRatio = VideoAspectRatio.FitInside;
	}

	public void ToggleScreenSize()
	{
		// maximized starts false, so the first toggle moves the player under maxPlayerSize.
		maximized = !maximized;

		if(maximized)
		{
			videoPlayer.transform.SetParent( maxPlayerSize );
			videoPlayer.transform.ResetLocalTransform();
		}
		else
		{
			videoPlayer.transform.SetParent( minPlayerSize);
			videoPlayer.transform.ResetLocalTransform();
		}
	}

	public void Hide()
	{
		gameObject.SetActive( false );
		MyMenuHandler.instance.currentActiveGroup = levelScreen;
		levelScreen.SetActive( true );

	}
}
