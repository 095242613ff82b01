using UnityEngine;

/// <summary>
/// The More screen: four strips, for the tap animation, the theme screen, Remove Ads and Back,
/// drawn and tapped as HudManager's buttons are, only while the game is in GS.MORE.
/// </summary>
public class MoreHudManager : MonoBehaviour
{
	/// <summary>
	/// 1337 once the store has reported the remove-ads product bought. It is saved nowhere: the
	/// restore at every start brings it back.
	/// </summary>
	public static int OptionRemovedAds = 0;
	public static bool HasTapAnimation = true;

	const string RemoveAdsProduct = "remove_ads";

	public Texture2D WhitePixel;

	private Rect[] Strips = new Rect[4];

	public void MyStart()
	{
		HasTapAnimation = PlayerPrefs.GetInt("TapAnimation", 1) == 1;

		// Subscribed before GameManager.Start restores the purchases.
		SmartIAP.Instance().ProductPurchased += OnProductPurchased;

		float height = Screen.height * 0.25f;
		for(int i = 0; i < Strips.Length; i++)
			Strips[i] = new Rect(0, i * height, Screen.width, height);
	}

	void OnProductPurchased(string productId)
	{
		if(productId == RemoveAdsProduct)
			OptionRemovedAds = 1337;
	}

	public void MyUpdate()
	{
		if(!GameManager.InMore) return;

		foreach(Vector3 t in Util.GetTouchDownPositions())
		{
			if(Strips[0].Contains(t))
			{
				HasTapAnimation = !HasTapAnimation;
				PlayerPrefs.SetInt("TapAnimation", HasTapAnimation ? 1 : 0);
			}
			else if(Strips[1].Contains(t))
				GameManager.SetGS(GameManager.GS.THEME);
			else if(Strips[2].Contains(t))
				SmartIAP.Instance().PurchaseProduct(RemoveAdsProduct);
			else if(Strips[3].Contains(t))
				GameManager.SetGS(GameManager.GS.MENU);
		}
	}

	public void MyOnGUI()
	{
		if(!GameManager.InMore) return;

		string[] texts = new string[]{"Tap Animation: " + (HasTapAnimation ? "On" : "Off"), "Theme", "Remove Ads", "Back"};

		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.fontSize = (int)(Screen.height * 0.046f);
		for(int i = 0; i < Strips.Length; i++)
		{
			// White and black alternate, with the text in the other colour.
			GUI.color = i % 2 == 0 ? Color.white : Color.black;
			GUI.DrawTexture(Strips[i], WhitePixel);

			GUI.color = i % 2 == 0 ? Color.black : Color.white;
			GUI.Label(Strips[i], texts[i]);
		}
	}
}
