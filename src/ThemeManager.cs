using UnityEngine;

/// <summary>
/// The theme screen: a swatch for each tile colour, only while the game is in GS.THEME. A tap on
/// one selects it, saves it and goes back to the More screen.
/// </summary>
public class ThemeManager : MonoBehaviour
{
	public Texture2D WhitePixel;

	public Color[] colors = new Color[]
	{
		new Color(0.2f, 0.6f, 1f),
		new Color(0.1f, 0.8f, 0.4f),
		new Color(1f, 0.55f, 0.1f),
		new Color(0.9f, 0.3f, 0.6f),
		new Color(0.95f, 0.95f, 0.95f)
	};
	public int SelectionIndex = 0;

	public void MyStart()
	{
		SelectionIndex = PlayerPrefs.GetInt("Theme", 0);
	}

	/// <summary>
	/// The swatches are full-width strips that share the screen's height.
	/// </summary>
	Rect SwatchRect(int index)
	{
		float height = Screen.height / (float)colors.Length;
		return new Rect(0, index * height, Screen.width, height);
	}

	public void MyUpdate()
	{
		if(!GameManager.InTheme) return;

		foreach(Vector3 t in Util.GetTouchDownPositions())
			for(int i = 0; i < colors.Length; i++)
				if(SwatchRect(i).Contains(t))
				{
					SelectionIndex = i;
					PlayerPrefs.SetInt("Theme", SelectionIndex);
					GameManager.SetGS(GameManager.GS.MORE);
					return;
				}
	}

	public void MyOnGUI()
	{
		if(!GameManager.InTheme) return;

		for(int i = 0; i < colors.Length; i++)
		{
			GUI.color = colors[i];
			GUI.DrawTexture(SwatchRect(i), WhitePixel);
		}
	}
}
