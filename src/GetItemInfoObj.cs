/*
 * Shows a panel of received item icons in rows of up to six, sizes its background to fit, punches
 * its scale and moves it upward, then destroys itself after m_fEndTime seconds. set_InfoObj does
 * all of the setup and Update counts the lifetime. Release hands each icon back through the icon's
 * own Release. It runs before a rebuild and before destruction.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetItemInfoObj : MonoBehaviour
{
	public Transform m_ItemIconTr;
    public TextLabel m_InfoText;
    public tk2dSlicedSprite m_BackImg;
    private List<Item_IconObj> m_ItemIconObjList = new List<Item_IconObj>();


    /// <summary>
    /// This is the lifetime in seconds, counted by Update from the first frame.
    /// </summary>
    private float m_fEndTime = 2f;
    private float m_fRunTime;
    float minWid = 400.0f;
    private float runTime
    {
        get{ return m_fRunTime; }
        set{ m_fRunTime = value; }
    }

    public void set_InfoObj( List<GetItemData> _getItemDataList, float _z )
    {
        m_InfoText.text = TextData.EvdafenText[4];

        // Calling set_InfoObj again releases the earlier icons first, so the list holds only the
        // current set.
        if( m_ItemIconObjList.Count > 0 )
        {
            Release();
        }

        for (int i = 0; i < _getItemDataList.Count; i++ )
        {
            Item_IconObj iconObj = UIManager.instance.MakeItemIconObj(m_ItemIconTr, get_Pos(i, _getItemDataList.Count));
            iconObj.transform.localScale = Vector3.one;
            iconObj.set_IconData(_getItemDataList[i].itemIconType, _getItemDataList[i].itemID);
            iconObj.set_HaveNum((int)_getItemDataList[i].itemCount);
            m_ItemIconObjList.Add(iconObj);
        }

        m_BackImg.dimensions = new Vector2( get_WidSize( _getItemDataList.Count ), get_HeiSize( _getItemDataList.Count ) );
        transform.position = new Vector3( transform.position.x, transform.position.y, _z );
        PunchScale.Do(gameObject, Vector3.one, 0.5f);

        Vector3 pos = transform.localPosition;
        // The move target is 650 units above the current local position.
        pos.y += 650;
        TransAni.position( gameObject ).set( pos, 1, new EasingFunction(TransType.easeInQuint), 0.5f );


    }

    private Vector3 get_Pos(  int _index, int _totalCount )
    {
        // Rows are centered on at most six columns. For 8 items totalCount is 6, so stTerm is
        // -250, and index 7 lands in row 1, column 1 at (-150, -100).
        int totalCount = (_totalCount > 6) ? 6 : _totalCount;
        float stTerm = totalCount * (-100) / 2f + 50f;
        int hei = _index / 6;
        int wid = _index % 6;
        return new Vector3( stTerm + wid *100, hei * -100, 0 );
    }

    private float get_WidSize( int _totalCount )
    {
        // The width is 100 per item plus 20, with minWid as a floor; 3 items give 320, which is
        // raised to 400.
        float totalWid = (_totalCount * 100) + 20;
        if( totalWid < minWid )
        {
            totalWid = minWid;
        }

        return totalWid;
    }

    private float get_HeiSize( int _totalCount )
    {
        // A count of zero is clamped so it still yields one row. For 7 items, (7-1)/6 gives 1
        // extra row and a height of 270.
        _totalCount = _totalCount - 1 < 0 ? 0 : _totalCount - 1;
        int hei = _totalCount / 6;
        return 170 + hei*100;
    }

    void Update()
    {
        runTime += Time.deltaTime;

        if( runTime > m_fEndTime )
        {
            Release();
            Destroy( gameObject );
        }
    }

    public void Release()
    {

        for( int i=0; i<m_ItemIconObjList.Count; ++i )
        {
            if( m_ItemIconObjList[i] != null )
            {
                m_ItemIconObjList[i].Release();
            }
        }
        m_ItemIconObjList.Clear();
    }
}
