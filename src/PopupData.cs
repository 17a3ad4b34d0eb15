/// <summary>
/// 팝업에 넘기는 데이터. 메시지 하나만 받는 생성자는 subtext 와 infotext 에 같은 문장을 넣는다.
/// </summary>
public class PopupData
{
    /// <summary>
    /// Notice by default. PopupControl.TouchBackButton answers No only for Choise and OK for every
    /// other type.
    /// </summary>
    public PopupType type = PopupType.Notice;

    public string title = string.Empty;
    public string subtext = string.Empty;
    public string infotext = string.Empty;

    public string InputBoxDefaultText = string.Empty;

    // 버튼 글자 스프라이트 (비어 있으면 프리팹 그대로)
    public string OkImgName = string.Empty;
    public string YesImgName = string.Empty;
    public string NoImgName = string.Empty;

    /// <summary>
    /// Slots for popup-specific values. For instance, addTimePopDialog puts the backdrop flag in
    /// popupObj.
    /// </summary>
    public object popupObj = null;
    public object popupObj2 = null;

    /// <summary>
    /// PopupControl.sendPopResult calls this at most once, after the popup has been released, with
    /// the chosen PopResult.
    /// </summary>
    public PopupResultDelegate del = null;
    public PopupTextCheckDelegate TextCheckDel = null;
    public Delegate_Int intDel = null;

    /// <summary>
    /// Keeps the default Notice type and an empty title.
    /// </summary>
    public PopupData(string _subtext)
    {
        subtext = _subtext;
        infotext = _subtext;
    }

    public PopupData(string _subtext, PopupResultDelegate _del)
    {
        subtext = _subtext;
        infotext = _subtext;
        del = _del;
    }

    /// <summary>
    /// Leaves subtext and infotext empty, unlike the message constructors, which copy one text into
    /// both.
    /// </summary>
    public PopupData(PopupType _type, string _title)
    {
        type = _type;
        title = _title;
    }

    public PopupData(PopupType _type, string _title, string _subtext)
    {
        type = _type;
        title = _title;
        subtext = _subtext;
        infotext = _subtext;
    }

    public PopupData(PopupType _type, string _title, string _subtext, PopupResultDelegate _del)
    {
        type = _type;
        title = _title;
        subtext = _subtext;
        infotext = _subtext;
        del = _del;
    }

    /// <summary>
    /// The only constructor that sets infotext apart from subtext.
    /// </summary>
    public PopupData(PopupType _type, string _title, string _subtext, string _infotext, PopupResultDelegate _del)
    {
        type = _type;
        title = _title;
        subtext = _subtext;
        infotext = _infotext;
        del = _del;
    }

    public void set_Object(object _obj)
    {
        popupObj = _obj;
    }

    public void set_Object2(object _obj)
    {
        popupObj2 = _obj;
    }

    public void set_IntDel(Delegate_Int _del)
    {
        intDel = _del;
    }
}
