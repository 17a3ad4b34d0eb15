/// <summary>
/// 개발 중 시험용 데이터 자리. Main.Start 가 지역 변수로만 선언하고 쓰지 않는다.
/// </summary>
public class TestData
{
}
