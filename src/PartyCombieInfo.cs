/*
 * Lays out one row per entry in the user's party combo list, each with an info text and up to
 * three unit icons, and sizes the background to the row count. Icons live in a twelve-slot pool
 * indexed by row*3+column, are created on first use from a prefab loaded once, and are kept for
 * later enables until Release frees them. Rows past the list count hide their text and any icons
 * already created.
 */
using UnityEngine;


public class PartyCombieInfo : MonoBehaviour
{
	public tk2dSlicedSprite m_back;
	public TextMesh[] m_info;
	private InGameUnitIcon[] m_pUnitIconObj = new InGameUnitIcon[12];
	public Transform[] m_iconTrans;

	private Object m_UnitIconPrefab;

	private PartyCombieTableData pTable;
	private int nArrayIdx;
	private int nMax;
	private Vector3 listPos;

	private float startX;
	private float ListWid = 120f;

	public void Release()
	{
		for( int i=0; i<m_pUnitIconObj.Length; ++i )
		{
			if( m_pUnitIconObj[i] != null )
			{
				m_pUnitIconObj[i].Release();
			}
			m_pUnitIconObj[i] = null;
		}
		m_UnitIconPrefab = null;
	}

	private void OnEnable()
	{
		// With an empty combo list the whole panel is hidden, but the loop below still runs and
		// hides every row.
		gameObject.SetActive( UserMain.instance.partyCombieList.Count > 0 );
		for( int i=0; i<m_info.Length; ++i )
		{
			m_info[i].gameObject.SetActive( i < UserMain.instance.partyCombieList.Count );
			if( i < UserMain.instance.partyCombieList.Count )
			{
				pTable = TableDataManager.instance.get_PartyCombieData( UserMain.instance.partyCombieList[i] );
				m_info[i].text = pTable.getInfo();
				nMax = pTable.combieUnitNum;

				listPos = Vector3.zero;
				// Three-unit rows start at x=0 and others start one ListWid in, so a two-unit row
				// puts its icons at 120 and 240.
				listPos.x = ( nMax == 3 ) ? 0f : ListWid;

				for( int n=0; n<3; ++n )
				{
					// Each row owns three consecutive pool slots, so row 1, column 2 uses slot 5.
					nArrayIdx = i * 3 + n;
					if( m_pUnitIconObj[nArrayIdx] == null )
						m_pUnitIconObj[nArrayIdx] = makeUnitIcon( m_iconTrans[i] );

					m_pUnitIconObj[nArrayIdx].gameObject.SetActive( n < nMax );
					if( n < nMax )
					{
						m_pUnitIconObj[nArrayIdx].transform.localPosition = listPos;
						m_pUnitIconObj[nArrayIdx].set_UnitIcon( pTable.aCombieUnit[n], UserMain.instance.get_UnitData( pTable.aCombieUnit[n] ).upgradeNum );
						listPos.x += ListWid;
					}
				}
			}
			else
			{
				for( int n=0; n<3; ++n )
				{
					nArrayIdx = i * 3 + n;
					if( m_pUnitIconObj[nArrayIdx] != null )
					{
						m_pUnitIconObj[nArrayIdx].gameObject.SetActive( false );
					}
				}
			}
		}
		// Background height is 14 plus 50 per row, so two combos give 114.
		float val = 14f + UserMain.instance.partyCombieList.Count * 50f;
		m_back.dimensions	= new Vector3( 446f, val );
	}

	private InGameUnitIcon makeUnitIcon( Transform _parent )
	{
		if( m_UnitIconPrefab == null )
			m_UnitIconPrefab = Resources.Load( "UI_RH/InGameUI/InGameUnitIcon" );
		
		GameObject itemObj = (GameObject)Instantiate( m_UnitIconPrefab );
		itemObj.transform.parent = _parent;
		itemObj.transform.localScale = Vector3.one;
		
		return itemObj.GetComponent<InGameUnitIcon>();
	}
}
