/*
 * Moves a text mesh at a constant velocity each frame and can fade its top, bottom and outline
 * colours out while it moves. setAutoScrollText must be called first: it sets up the text, speeds
 * and fade, and schedules the object's destruction after the same time the fade uses. Update then
 * adds speed times frame time to the stored position and writes it as the local position.
 */
using UnityEngine;

public class AutoScrollText : MonoBehaviour
{
	public EasyFontTextMesh maintext;
	/// <summary>
	/// Speeds are in local units per second; they are multiplied by Time.deltaTime in Update.
	/// </summary>
	private float xSpeed;
	private float ySpeed;
	
	private float xPos;
	private float yPos;

	private bool HideText;
	private float HideTime;
	
	void Update()
	{
		xPos += xSpeed * Time.deltaTime;
		yPos += ySpeed * Time.deltaTime;

		// Position is rebuilt from the stored coordinates each frame, so any other change to the
		// local position is overwritten.
		maintext.transform.localPosition = new Vector3(xPos,yPos,0f);

		if(HideText)
		{
			// Each alpha drops by deltaTime/HideTime per frame, so an alpha of 1 reaches 0 after
			// HideTime seconds. With HideTime 2 and 0.02 s frames, it drops 0.01 per frame over
			// 100 frames.
			maintext.FontColorTop = new Color(maintext.FontColorTop.r,maintext.FontColorTop.g,maintext.FontColorTop.b,
			                                  maintext.FontColorTop.a - (Time.deltaTime * 1f)/HideTime);

			maintext.FontColorBottom = new Color(maintext.FontColorBottom.r,maintext.FontColorBottom.g,maintext.FontColorBottom.b,
			                                     maintext.FontColorBottom.a - (Time.deltaTime * 1f)/HideTime);

			maintext.OutlineColor = new Color(maintext.OutlineColor.r,maintext.OutlineColor.g,maintext.OutlineColor.b,
			                                     maintext.OutlineColor.a - (Time.deltaTime * 1f)/HideTime);
			
			maintext.RefreshMeshEditor();
		}
	}

	public void setAutoScrollText( string _text , int _size , Color _topColor , Color _botColor , EasyFontTextMesh.TEXT_ANCHOR _anchor , 
	                              bool _outLine , float _outLineWidth , Color _outLineColor , float _xSpeed , float _ySpeed ,
	                              float _time , bool _hide )
	{
		maintext.Text = _text;
		maintext.Size = _size;
		maintext.FontSize = _size;
		maintext.FontColorTop = _topColor;
		maintext.FontColorBottom = _botColor;
		maintext.Textanchor = _anchor;
		maintext.EnableOutline = _outLine;
		if(_outLine)
		{
			// Outline width and colour are only written when the outline is enabled; otherwise the
			// mesh keeps its earlier outline settings.
			maintext.HighQualityOutline = true;
			maintext.OutLineWidth = _outLineWidth;
			maintext.OutlineColor = _outLineColor;
		}
		xSpeed = _xSpeed;
		ySpeed = _ySpeed;
		HideText = _hide;
		HideTime = _time;
		// The object is destroyed after _time seconds, the same span used as the fade duration.
		Destroy(gameObject, _time);
	}
}
