// Stand-in for NGUI's UISprite: holds the sprite name and fill amount.
public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
	public float fillAmount = 1f;
}
