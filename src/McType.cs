/// <summary>
/// 유닛 게시판 평가 종류.
/// </summary>
public enum McType
{
	Nice = 1,	//좋아요
	Not = 2,	//싫어요
}
