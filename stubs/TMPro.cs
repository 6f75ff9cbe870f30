// Stand-in for TextMeshPro's text component (TMPro.TMP_Text): it keeps the text and colour the
// scripts set.
namespace TMPro
{
	public class TMP_Text : UnityEngine.UI.Graphic
	{
		public string text = string.Empty;
	}
}
