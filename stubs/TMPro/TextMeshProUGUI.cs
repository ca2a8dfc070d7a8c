// Stand-in for TextMesh Pro's UI text: it keeps its text, colour and size.
using UnityEngine;

namespace TMPro
{
	public class TextMeshProUGUI : Behaviour
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] float m_FontSize = 36;
		public string text { get { return m_Text; } set { m_Text = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public float fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
	}
}
