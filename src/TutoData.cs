using System;
using UnityEngine;

/// <summary>
/// One tutorial step read from the TutoData JSON: its kind, the start/update/end callbacks looked
/// up in TutoManager.TutoEvent, the dialogue text and the touch index of the button it points at.
/// </summary>
public class TutoData
{
    public TutoKind kind = TutoKind.NONE;

    public voidDelTutoData start = null;
    public voidDelTutoData update = null;
    public voidDelTutoData end = null;

    // 콜백에 넘겨주는 Json 원래 번호 (9047 -> 9000 의 콜백에 9047)
    public int DelStartIndex = 0;
    public int DelUpdateIndex = 0;
    public int DelEndIndex = 0;

    public string text = string.Empty;
    public int UnitIndex = 0;
    public int TouchIndex = 0;

    /// <summary>
    /// The button registered under TouchIndex, read when asked, so a callback that changes
    /// TouchIndex or a screen that registers its button later is seen; null if none is registered.
    /// </summary>
    public TutoBtnClass touchObj
    {
        get
        {
            TutoBtnClass btn = null;
            TutoManager.instance.TutoObject.TryGetValue(TouchIndex, out btn);
            return btn;
        }
    }

    public void Start()
    {
        if( start != null ) {
            start(DelStartIndex, this);
        }

        if( kind == TutoKind.TOUCH_BTN && touchObj != null ) {
            touchObj.MoveFront();
        }
    }

    public void End()
    {
        if( kind == TutoKind.TOUCH_BTN && touchObj != null ) {
            touchObj.MoveBack();
        }

        if( end != null ) {
            end(DelEndIndex, this);
        }
    }

    /// <summary>
    /// True when the button cannot be brought in front of the dark cover (none registered, or its
    /// position must stay as it is), so the cover is not shown for this step.
    /// </summary>
    public bool Check_MoveObjZ()
    {
        TutoBtnClass btn = touchObj;
        if( btn == null || btn.Obj == null ) return true;
        return btn.PosChangeFlag == false;
    }

    /// <summary>
    /// True when the current tap lands on this step's button. Taps are refused while a
    /// TOUCH_SHILED_SEC step's block time runs.
    /// </summary>
    public bool TouchCheck()
    {
        if( DateTime.Now < TutoManager.instance.TouchBlockTimer ) return false;

        TutoBtnClass btn = touchObj;
        if( btn == null || btn.Obj == null ) return false;
        if( btn.Obj.activeInHierarchy == false ) return false;

        return btn.CheckTouch(Input.mousePosition);
    }
}
