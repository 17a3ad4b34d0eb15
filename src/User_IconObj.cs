/*
 * Shows a user's portrait inside a border and, when a click callback is given, reports taps while
 * telling a tap apart from a scroll drag. Table IDs below 128 are shown as monster portraits from
 * the monster sprite collection; larger IDs show a thumbnail sprite on the special icon instead.
 * Touch_Down starts watching input movement through tk2dUIManager's input update and calls the
 * callback with true. Touch_Release stops watching and calls it with false only if no movement was
 * seen.
 */
using UnityEngine;

public class User_IconObj : MonoBehaviour
{
    private int m_TableID;
    private bool m_bIsLock;
    private int m_AssetID = 1;
    private string m_sAssetTexName;

    public tk2dUIItem m_UserIconCollider;
    public tk2dSprite m_UserIcon;
    public tk2dSprite m_UserBorder;
    public tk2dSprite m_UserSpecialIcon;
    
    private UserIconClickDel m_ClickDel;
    private bool m_bMoveScroll = false;

    //-------------------------------------------------------------------------------------------
	void Start () 
    {
        m_UserIconCollider.OnDown += Touch_Down;
        m_UserIconCollider.OnRelease += Touch_Release;
	}

    public void set_UserIcon(int _tableID, int _borderID)
    {
        // Shorthand with scale 1, locked, and no callback, which leaves the collider disabled.
        this.set_UserIcon(_tableID, _borderID, 1f, true, null);
    }

    public void set_UserIcon(int _tableID, int _borderID, float _size,  bool _isLock, UserIconClickDel _del)
    {
        // A table ID of 0 is replaced with 1.
        m_TableID = _tableID == 0 ? 1 : _tableID;
        m_bIsLock = _isLock;
        if (_del != null)
        {
            m_ClickDel = _del;
            m_UserIconCollider.collider.enabled = true;
        }
        else
        {
            m_UserIconCollider.collider.enabled = false;
        }
        
        m_UserBorder.SetSprite(_borderID == 0 
            ? TextData.UnitBorderSprite 
            : string.Format(TextData.StatInfoText[15], TextData.UnitBorderSprite, _borderID));

        // Shifting right by 7 gives zero for IDs 0 to 127, so ID 1 is a monster and ID 130 is
        // special; Release_Asset, Touch_Down and Touch_Release repeat this test.
        bool _isMonster = (m_TableID >> 7) == 0;
        m_UserSpecialIcon.gameObject.SetActive(!_isMonster);
        m_UserIcon.gameObject.SetActive(_isMonster);

        if (_isMonster)
        {
            // Monster sprite names are the unit asset ID divided by ten.
            m_AssetID = TableDataManager.instance.get_UnitTable(m_TableID).assetID / 10;
            Load_Asset();
        }
        else
        {
            m_UserSpecialIcon.SetSprite(TextData.getSpriteName(TextData.UserThumbnailSprite, m_TableID));
        }

        transform.localScale = new Vector3(_size, _size, 1f);
    }

    private void Load_Asset()
    {
        m_sAssetTexName = AssetManager.instance.LoadSpriteCollection(MoneyType.Mon, unitTextureCompDel);     
    }

    private void unitTextureCompDel(string _name)
    {
        AssetManager.instance.setAssetSprite(_name, m_UserIcon, m_AssetID.ToString());        
    }

    public void Release_Asset()
    {
        // Only monster icons loaded a collection, so only they release one; clearing the name
        // prevents a repeated release.
        if (!string.IsNullOrEmpty(m_sAssetTexName) && ((m_TableID >> 7) == 0))
        {
            AssetManager.instance.ReleaseAsset(m_sAssetTexName);
            m_sAssetTexName = null;
        }
    }

    private void Touch_Down()
    {
        if (m_ClickDel != null)
        {
            m_bMoveScroll = false;

            if ((m_TableID >> 7) == 0)
            {
                // Resets the move timer that TouchMoveUpdate accumulates.
                UIManager.instance.touchMoveTime = 0f;
                tk2dUIManager.Instance.OnInputUpdate += TouchMoveUpdate;
            }

            m_ClickDel(m_TableID, m_bIsLock, true);
        }
    }

    private void Touch_Release()
    {
        if (m_ClickDel != null)
        {
            if ((m_TableID >> 7) == 0)
            {
                tk2dUIManager.Instance.OnInputUpdate -= TouchMoveUpdate;
            }

            // A drag flagged by TouchMoveUpdate suppresses the release callback, so scrolling
            // across the icon is not taken as a tap.
            if (!m_bMoveScroll)
            {
                m_ClickDel(m_TableID, m_bIsLock, false);
            }
        }
    }

    private void TouchMoveUpdate()
    {
        if (!m_bMoveScroll)
        {
            float _moveX = 0f;
            float _moveY = 0f;

            // With touches, movement counts only after the finger has moved for more than 0.2
            // seconds in total, and any non-moving phase resets the timer; without touches, any
            // nonzero mouse axis counts at once.
            if (Input.touchCount > 0)
            {
                if (Input.touches[0].phase == TouchPhase.Moved)
                {
                    UIManager.instance.touchMoveTime += Time.deltaTime;

                    if (UIManager.instance.touchMoveTime > 0.2f)
                    {
                        _moveX = -Input.touches[0].deltaPosition.x;
                        _moveY = -Input.touches[0].deltaPosition.y;
                    }
                }
                else
                {
                    UIManager.instance.touchMoveTime = 0f;
                }
            }
            else
            {
                _moveX = -Input.GetAxis(TextData.MouseX);
                _moveY = -Input.GetAxis(TextData.MouseY);
            }

            if (_moveX != 0f || _moveY != 0f)
            {
                // Once set, later updates do nothing until the next Touch_Down clears it.
                m_bMoveScroll = true;
            }
        }
    }
}
