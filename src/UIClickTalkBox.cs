/*
 * A speech bubble that grows in when given text and can track its parent from main-camera space
 * into GUI-camera space. After m_fEndTime seconds it shrinks away.
 */
using UnityEngine;

public class UIClickTalkBox : MonoBehaviour
{
    public tk2dSlicedSprite m_BackImg;
    public TextLabel m_Text;
    float m_fEndTime = 2f;
    private bool m_bShow = false;

    public bool m_bChangeGUI = false;

    private float m_fRunTime = 0f;

    private Vector3 m_ChangeVec;

    void Start()
    {

    }

    public void set_Text(string _text, bool _bChangeGUI)
    {
        gameObject.SetActive(true);
        // Scale is reset to one before measuring, because renderer bounds are in world space. The
        // background is then sized to the text plus 30 on each axis, and the scale drops to zero
        // for the 0.2 s grow tween.
        transform.localScale = Vector3.one;

        m_fRunTime = 0f;
        m_bChangeGUI = _bChangeGUI;      
        m_Text.text = _text;
        m_BackImg.dimensions = new Vector2(m_Text.renderer.bounds.size.x + 30, m_Text.renderer.bounds.size.y + 30f);
        transform.localScale = Vector3.zero;
        m_bShow = true;

        TransAni.Scale(gameObject).set(Vector3.one, 0.2f, new EasingFunction(TransType.spring));
    }

    void Update()
    {
        //화면상에서 UI가 보일때 카메라 각도를 줄 여서 따로 처리해줌
        //UI처럼 작동 해야 하기 때문
        if (m_bShow)
        {
            if (m_bChangeGUI)
            {
                // The parent's main-camera viewport point becomes a GUI-camera world point with z
                // set to 0, so the bubble sits over the 3D object on the UI layer.
                m_ChangeVec = CameraManager.instance.mainCamera.WorldToViewportPoint(transform.parent.position);
                m_ChangeVec = CameraManager.instance.GUICamera.ViewportToWorldPoint(m_ChangeVec);
                m_ChangeVec.z = 0f;
                transform.position = m_ChangeVec;
            }

            m_fRunTime += Time.deltaTime;
            // HideEndDel clears m_bShow when the shrink finishes, which stops the timer and the
            // tracking.
            if (m_fRunTime >= m_fEndTime)
            {
                TransAni.Scale(gameObject).set(Vector3.zero, 0.2f, 0, new EasingFunction(TransType.spring),
                    null, null, HideEndDel);
            }
        }
    }

    void HideEndDel(Trans _tr)
    {
        m_bShow = false;
    }
}
