using UnityEngine;

/// <summary>
/// A UI object registered with TutoManager.BtnAdd under a touch index, with how the tutorial shows
/// it: the camera that draws it, the arrow offset, and whether it may be brought in front of the
/// dark cover. The setters return the object so calls can be chained.
/// </summary>
public class TutoBtnClass
{
    // 어두운 화면보다 앞으로 당기는 Z 값
    const float FRONT_Z = -300f;

    public GameObject Obj = null;
    public Camera UiCameara = null;
    public Vector3 ChangeArrowPos = Vector3.zero;
    public bool PosChangeFlag = true;
    public TutoBtnScriptType ScriptType = TutoBtnScriptType.Tk2dUiItem;

    bool m_bMoveFront = false;
    Vector3 m_OriLocalPos = Vector3.zero;

    public TutoBtnClass(GameObject _obj)
    {
        Obj = _obj;
        if( Obj != null && Obj.GetComponent<tk2dUIToggleButton>() != null ) {
            ScriptType = TutoBtnScriptType.Tk2dUiToggleButton;
        }
    }

    public TutoBtnClass SetPosChangeFlag(bool _flag)
    {
        PosChangeFlag = _flag;
        return this;
    }

    public TutoBtnClass SetViewCamera(Camera _camera)
    {
        UiCameara = _camera;
        return this;
    }

    /// <summary>
    /// The camera that draws the object; the GUI camera unless another was set.
    /// </summary>
    public Camera ViewCamera
    {
        get
        {
            if( UiCameara != null ) return UiCameara;
            return CameraManager.instance.GUICamera;
        }
    }

    /// <summary>
    /// The object's position in the GUI camera's space, where the arrow and finger are drawn.
    /// </summary>
    public Vector3 GetGUIPosition()
    {
        Vector3 pos = Obj.transform.position;
        Camera guiCamera = CameraManager.instance.GUICamera;
        if( UiCameara != null && UiCameara != guiCamera ) {
            Vector3 screenPos = UiCameara.WorldToScreenPoint(pos);
            pos = guiCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0f));
        }
        return pos;
    }

    /// <summary>
    /// True when a ray from the screen position hits the object or one of its children.
    /// </summary>
    public bool CheckTouch(Vector3 _screenPos)
    {
        if( Obj == null ) return false;

        Vector3 touchPos = _screenPos;
        if( Input.touchCount > 0 ) touchPos = Input.touches[0].position;

        Ray ray = ViewCamera.ScreenPointToRay(touchPos);
        RaycastHit[] hit = Physics.RaycastAll(ray);
        for( int i = 0; i < hit.Length; i++ ) {
            Transform tr = hit[i].transform;
            while( tr != null ) {
                if( tr == Obj.transform ) return true;
                tr = tr.parent;
            }
        }
        return false;
    }

    /// <summary>
    /// Passes the tutorial's tap on to the object's button.
    /// </summary>
    public void TouchEvent()
    {
        if( Obj == null ) return;

        switch( ScriptType ) {
            case TutoBtnScriptType.Tk2dUiToggleButton: {
                tk2dUIToggleButton toggle = Obj.GetComponent<tk2dUIToggleButton>();
                if( toggle != null ) {
                    toggle.IsOn = !toggle.IsOn;
                }
                break;
            }
            default: {
                tk2dUIItem item = Obj.GetComponent<tk2dUIItem>();
                if( item != null ) {
                    item.SimulateClick();
                }
                break;
            }
        }
    }

    public void MoveFront()
    {
        if( Obj == null || PosChangeFlag == false || m_bMoveFront ) return;
        m_bMoveFront = true;
        m_OriLocalPos = Obj.transform.localPosition;
        Obj.transform.localPosition = m_OriLocalPos + new Vector3(0f, 0f, FRONT_Z);
    }

    public void MoveBack()
    {
        if( m_bMoveFront == false ) return;
        m_bMoveFront = false;
        if( Obj == null ) return;
        Obj.transform.localPosition = m_OriLocalPos;
    }
}
