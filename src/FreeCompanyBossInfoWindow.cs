using UnityEngine;

/// <summary>
/// 자유 전대 보스 정보 창: 보스 아이콘(등급 배경), 이름, 획득 아이템 제목.
/// </summary>
public class FreeCompanyBossInfoWindow : MonoBehaviour {

	public Transform m_BossIconTr;								// 보스 아이콘 위치
	public TextMesh m_BossNameText;								// 보스 이름
	public TextMesh m_GetItemTitleText;							// 획득한 아이템 보상

	private FreeCompanyMonIcon m_BossIcon;

	/// <summary>
	/// _unitIndex 는 유닛 테이블 인덱스 (monIndex / 10). _bAni 면 바뀐 보스를 튕겨 보인다.
	/// </summary>
	public void set_Unit(int _unitIndex, int _gradeNum, bool _bAni)
	{
		if(m_BossIcon == null) {
			GameObject t_IconObj = Instantiate(Resources.Load("UI_RH/ListItem/FreeCompanyMonIcon")) as GameObject;
			t_IconObj.transform.parent = m_BossIconTr;
			t_IconObj.transform.localScale = Vector3.one;
			t_IconObj.transform.localPosition = Vector3.zero;
			m_BossIcon = t_IconObj.GetComponent<FreeCompanyMonIcon>();
		}

		m_BossIcon.Release();
		m_BossIcon.set_UnitData(_unitIndex, _gradeNum);
		m_BossIcon.set_ActiveBossMark(false);

		UnitTableData t_UnitTable = TableDataManager.instance.get_UnitTable(_unitIndex);
		m_BossNameText.text = (t_UnitTable != null) ? t_UnitTable.name : string.Empty;

		if(_bAni) {
			m_BossIcon.transform.localScale = Vector3.one;
			PunchScale.Do(m_BossIcon.gameObject, Vector3.one, 0.5f);
		}
	}

	public void Release()
	{
		if(m_BossIcon != null) {
			m_BossIcon.Release();
		}
	}
}
