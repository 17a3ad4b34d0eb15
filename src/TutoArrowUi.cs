using UnityEngine;

/// <summary>
/// The tutorial arrow (UI_RH/Tutorial/TutoArrow). It follows the button of the step it was given,
/// since the button may be registered, scrolled or moved after the step starts, and bobs up and
/// down over it.
/// </summary>
public class TutoArrowUi : MonoBehaviour
{
    public Transform m_ArrowTrans;
    public float m_fMoveHeight = 10f;
    public float m_fMoveSpeed = 6f;

    TutoData m_Data = null;
    float m_fTime = 0f;

    public void DataSetting(TutoData _data)
    {
        m_Data = _data;
        m_fTime = 0f;
        UpdatePos();
    }

    void Update()
    {
        if( m_Data == null ) return;
        m_fTime += Time.deltaTime;
        UpdatePos();
    }

    void UpdatePos()
    {
        TutoBtnClass btn = m_Data.touchObj;
        bool bShow = btn != null && btn.Obj != null && btn.Obj.activeSelf;

        if( m_ArrowTrans != null ) m_ArrowTrans.gameObject.SetActive(bShow);
        if( bShow == false ) return;

        Vector3 pos = btn.GetGUIPosition() + btn.ChangeArrowPos;
        transform.position = new Vector3(pos.x, pos.y, pos.z);

        if( m_ArrowTrans != null ) {
            m_ArrowTrans.localPosition = new Vector3(0f, Mathf.Abs(Mathf.Sin(m_fTime * m_fMoveSpeed)) * m_fMoveHeight, 0f);
        }
    }
}
