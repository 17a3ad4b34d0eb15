using UnityEngine;

/// <summary>
/// The tutorial finger (UI_RH/Tutorial/TutoFinger): taps in place (TouchFlow) or slides from one
/// point to another again and again (the drag forms). World objects are followed through the main
/// camera into the GUI camera's space.
/// </summary>
public class TutoTouchAni : MonoBehaviour
{
    enum AniMode
    {
        None,
        Touch,
        Drag,
    }

    /// <summary>
    /// Scale of the finger; a negative x mirrors it.
    /// </summary>
    public Vector3 ScaleSize = Vector3.one;
    /// <summary>
    /// Seconds of one tap or one slide.
    /// </summary>
    public float Timer = 1f;
    // 드래그 안내 이동 거리 (GUI 좌표)
    public float DragDistance = 250f;

    AniMode m_Mode = AniMode.None;
    float m_fTime = 0f;
    voidDel m_EndDel = null;

    GameObject m_StartObj = null;
    GameObject m_EndObj = null;
    Vector3 m_StartPos = Vector3.zero;
    Vector3 m_EndPos = Vector3.zero;
    bool m_bStartWorld = false;
    bool m_bEndWorld = false;

    public void TouchFlow()
    {
        m_Mode = AniMode.Touch;
        m_fTime = 0f;
        transform.localScale = ScaleSize;
    }

    /// <summary>
    /// Slides to the right from where the finger stands, showing a rightward drag; _endDel is called
    /// at the end of each slide.
    /// </summary>
    public void DragFlow(voidDel _endDel)
    {
        m_EndDel = _endDel;
        m_StartObj = null;
        m_EndObj = null;
        m_bStartWorld = false;
        m_bEndWorld = false;
        m_StartPos = transform.position;
        m_EndPos = m_StartPos + new Vector3(DragDistance, 0f, 0f);
        StartDrag();
    }

    public void Set_DragGameObject(GameObject _start, GameObject _end)
    {
        m_StartObj = _start;
        m_EndObj = _end;
        m_bStartWorld = true;
        m_bEndWorld = true;
        StartDrag();
    }

    public void Set_DragGameObjectToVector(GameObject _start, Vector3 _endWorldPos)
    {
        m_StartObj = _start;
        m_EndObj = null;
        m_EndPos = _endWorldPos;
        m_bStartWorld = true;
        m_bEndWorld = true;
        StartDrag();
    }

    /// <summary>
    /// _startGUIPos is already in the GUI camera's space (an icon's position); _endWorldPos is a
    /// point of the battle field.
    /// </summary>
    public void Set_DragGameObjectToVector2(Vector3 _startGUIPos, Vector3 _endWorldPos)
    {
        m_StartObj = null;
        m_EndObj = null;
        m_StartPos = _startGUIPos;
        m_EndPos = _endWorldPos;
        m_bStartWorld = false;
        m_bEndWorld = true;
        StartDrag();
    }

    void StartDrag()
    {
        m_Mode = AniMode.Drag;
        m_fTime = 0f;
        transform.localScale = ScaleSize;
        transform.position = get_StartPos();
    }

    Vector3 get_StartPos()
    {
        Vector3 pos = (m_StartObj != null) ? m_StartObj.transform.position : m_StartPos;
        return m_bStartWorld ? WorldToGUI(pos) : pos;
    }

    Vector3 get_EndPos()
    {
        Vector3 pos = (m_EndObj != null) ? m_EndObj.transform.position : m_EndPos;
        return m_bEndWorld ? WorldToGUI(pos) : pos;
    }

    Vector3 WorldToGUI(Vector3 _worldPos)
    {
        Vector3 screenPos = CameraManager.instance.mainCamera.WorldToScreenPoint(_worldPos);
        Vector3 guiPos = CameraManager.instance.GUICamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0f));
        return new Vector3(guiPos.x, guiPos.y, 0f);
    }

    void Update()
    {
        if( m_Mode == AniMode.None ) return;

        float fTimer = Timer > 0f ? Timer : 1f;
        m_fTime += Time.deltaTime;

        switch( m_Mode ) {
            case AniMode.Touch: {
                // 누르는 동작: 절반은 줄어들고 절반은 돌아옴
                float fRate = (m_fTime % fTimer) / fTimer;
                float fScale = 1f - 0.2f * Mathf.Sin(fRate * Mathf.PI);
                transform.localScale = ScaleSize * fScale;
                break;
            }
            case AniMode.Drag: {
                if( m_fTime >= fTimer ) {
                    m_fTime = 0f;
                    if( m_EndDel != null ) m_EndDel();
                }
                transform.position = Vector3.Lerp(get_StartPos(), get_EndPos(), m_fTime / fTimer);
                break;
            }
        }
    }
}
