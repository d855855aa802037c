// Stand-in for NGUI's UILabel: holds the label text.
public class UILabel : UIWidget
{
	public string text = string.Empty;
}
