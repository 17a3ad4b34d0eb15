/// <summary>
/// 튜토리얼 대화창의 대사 한 줄. 대사를 넘기면 EndDel 이 불린다.
/// </summary>
public class TalkData
{
	public string text;
	public int unitIndex;
	public voidDel EndDel;

	public TalkData(string _text, int _unitIndex)
	{
		text = _text;
		unitIndex = _unitIndex;
	}
}
