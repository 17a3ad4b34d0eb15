// Stand-in for the EasyFont plug-in's EasyFontTextMesh: keeps the text, size, colours, outline and anchor set on it (no mesh is built).
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public enum TEXT_ANCHOR
	{
		UpperLeft,
		UpperRight,
		UpperCenter,
		MiddleLeft,
		MiddleRight,
		MiddleCenter,
		LowerLeft,
		LowerRight,
		LowerCenter,
	}

	[SerializeField] string _privateText = "";
	[SerializeField] int _privateFontSize = 16;
	[SerializeField] float _privateSize = 16f;
	[SerializeField] Color _privateFontColorTop = Color.white;
	[SerializeField] Color _privateFontColorBottom = Color.white;
	[SerializeField] bool _privateEnableOutline = false;
	[SerializeField] Color _privateOutlineColor = Color.black;
	[SerializeField] float _privateOutLineWidth = 0.3f;
	[SerializeField] bool _privateHighQualityOutline = false;
	[SerializeField] TEXT_ANCHOR _privateTextAnchor = TEXT_ANCHOR.UpperLeft;

	public string Text
	{
		get { return _privateText; }
		set { _privateText = value ?? ""; }
	}

	public int FontSize
	{
		get { return _privateFontSize; }
		set { _privateFontSize = value; }
	}

	public float Size
	{
		get { return _privateSize; }
		set { _privateSize = value; }
	}

	public Color FontColorTop
	{
		get { return _privateFontColorTop; }
		set { _privateFontColorTop = value; }
	}

	public Color FontColorBottom
	{
		get { return _privateFontColorBottom; }
		set { _privateFontColorBottom = value; }
	}

	public bool EnableOutline
	{
		get { return _privateEnableOutline; }
		set { _privateEnableOutline = value; }
	}

	public Color OutlineColor
	{
		get { return _privateOutlineColor; }
		set { _privateOutlineColor = value; }
	}

	public float OutLineWidth
	{
		get { return _privateOutLineWidth; }
		set { _privateOutLineWidth = value; }
	}

	public bool HighQualityOutline
	{
		get { return _privateHighQualityOutline; }
		set { _privateHighQualityOutline = value; }
	}

	public TEXT_ANCHOR Textanchor
	{
		get { return _privateTextAnchor; }
		set { _privateTextAnchor = value; }
	}

	/// <summary>Rebuilds the text mesh from the settings; there is no mesh here.</summary>
	public void RefreshMeshEditor()
	{
	}
}
