/// <summary>
/// 유닛 게시판 평가 종류.
/// </summary>
public enum McType
{
	Nice = 0,	//좋아요
	Not = 1,	//싫어요
}
