/// <summary>
/// 버튼 글자 스프라이트 번호 (ButtonText_{0}).
/// </summary>
public enum ButtonText
{
	Equip = 60,
	UnEquip = 61,
}
