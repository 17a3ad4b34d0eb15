using UnityEngine;

public class GuildBattleCountObj : MonoBehaviour {
	
	public tk2dTextMesh m_CountText;
	public tk2dSprite m_IconSp;
	
	Color AttackColor = new Color(0.0f,0.7f,0.0f);
	Color DefenceColor = new Color(0.78f,0.0f,0.0f);
	
	/// <summary>
	/// Entries 0 and 1 are attack positions, 2 and 3 defence; the odd index is used when all were
	/// killed.
	/// </summary>
	Vector3[] TextPos = {new Vector3(-5,-14,0),new Vector3(-4,-23,0),new Vector3(-4,-15,0),new Vector3(-4,-25,0)};
				         // 공격
                         // 수비
	
	public void set_Count(bool _bAttack, int _count, bool _bAllKill)
	{
		m_CountText.color = _bAttack ? AttackColor : DefenceColor;
		
		if(_bAttack) 
        {
            m_IconSp.SetSprite(TextData.FormatText(TextData.ImageText, _bAllKill ? 110 : 111));//전멸아이콘
            m_CountText.text = _count.ToString();
            m_CountText.transform.localPosition = TextPos[_bAllKill ? 1 : 0];//전멸이 됐을때랑 안됐을 때의 위치값 조절
        }
        else 
        {
            // Defence with zero count uses the failure icon even if all were killed, since that
            // check runs first.
            int n =  112; //일반아이콘
            
            if(_count == 0)
		    					n = 113;//count가 0일때는 수비실패 아이콘으로 만들어준다.
            
            else if(_bAllKill == true)
                                n = 271;//전멸 했을 때
                                
            
            m_IconSp.SetSprite(TextData.FormatText(TextData.ImageText,n ));
            m_CountText.text = _count.ToString();
			m_CountText.transform.localPosition = TextPos[_bAllKill ? 3 : 2];//전멸이 됐을때랑 안됐을 때의 위치값 조절
			
            // A failed defence hides the number whatever was dealt.
            m_CountText.gameObject.SetActive(_count == 0 ? false : true);//수비실패했을 경우에는 몇데미지를 입히건 숫자는 표시 안해줌
        }
		
		
		
	}
	
}
