/// <summary>
/// Base class for screens. BringIn sets m_bRun, activates the object and moves its local x to 0.
/// Dismiss clears m_bRun, deactivates the object and pushes its world x to dismissPos. set_BaseData
/// records the type pair that the uiType and uiInfoType getters return. Subclasses override the
/// empty hooks for refreshing, back handling and saving, and Check_BackKeyEvent returns true unless
/// a subclass overrides it.
/// </summary>
public class UIBase : UnityEngine.MonoBehaviour 
{
    public enum UIAniState
    {
        Init,
        Run,
        End
    }

    protected UIAniState m_UIAniState = UIAniState.Init;

    protected bool m_bRun = false;

    protected bool m_bInit = false;

    private float dismissPos = -4000f;

    protected UI_Type m_uiType = UI_Type.Sub;
    protected UI_InfoType m_uiInfoType = UI_InfoType.Init;

    

    public UISaveForm m_SaveFormData = null;

    public virtual void set_BaseData(UI_Type _uiType, UI_InfoType _uiInfoType)
    {
        m_uiType = _uiType;
        m_uiInfoType = _uiInfoType;
    }
    
    public virtual void BringIn()
    {
        
        m_bRun = true;
        gameObject.SetActive(true);
        transform.localPosition = new UnityEngine.Vector3(0, transform.localPosition.y, transform.localPosition.z);
    }

    public virtual void Dismiss()
    {
        
        m_bRun = false;
        gameObject.SetActive(false);
        // Dismiss sets the world x, but BringIn resets the local x, so under an offset parent the
        // shown and hidden positions are not mirror images of each other.
        transform.position = new UnityEngine.Vector3(dismissPos, transform.position.y, transform.position.z);
    }


    public virtual void Recycle_BringIn()
    {
        
    }


    public virtual void Recycle_Dismiss()
    {
        
    }

    public virtual void refreshValue()
    {
        
    }

    public virtual void backPopUp()
    {
        
    }

    public virtual void DeviceBackBtn()
    {
        
    }

    public UI_Type uiType
    {
        get
        {
            return m_uiType;   
        }
    }

    public UI_InfoType uiInfoType
    {
        get
        {
            return m_uiInfoType;
        }
    }

    public UIAniState uiAniState
    {
        get { return m_UIAniState; }
    }

    public virtual void Save_UI()
    {

    }
    public virtual void Load_UI()
    {

    }

    public virtual bool Check_BackKeyEvent()
    {
        return true;
    }
}
