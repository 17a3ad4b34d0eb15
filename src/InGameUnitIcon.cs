/*
 * Shows a unit portrait. set_UnitIcon sets the upgrade frame, hides the portrait and requests the
 * monster sprite collection, and imageLoadComDel reveals it using sprite assetID/10, so assetID
 * 1234 gives "123". Release frees the loaded collection only once.
 */
using UnityEngine;

// 유닛 형상 icon
public class InGameUnitIcon : MonoBehaviour {
    public tk2dSprite m_UnitIcon;
    public tk2dSprite m_UpgradeImg;

	string m_sImgName = null;
	int iconSpriteID;

	public void set_UnitIcon(int _tableID, int _upgradeNum) {

		string sSpriteName = null;
        if (m_UpgradeImg != null) {
			sSpriteName = "Hero_thumbnail_" + _upgradeNum;
            m_UpgradeImg.SetSprite(sSpriteName);
        }

		m_UnitIcon.gameObject.SetActive(false);
		iconSpriteID = TableDataManager.instance.get_UnitTable(_tableID).assetID / 10;
		m_sImgName = AssetManager.instance.LoadSpriteCollection(MoneyType.Mon, imageLoadComDel);
	}

	#region Release

	public void Release() {
		if(string.IsNullOrEmpty(m_sImgName) == false) {
			AssetManager.instance.ReleaseAsset(m_sImgName);
			m_sImgName = null;
		}
	}

	#endregion

	#region LoadComDel

	private void imageLoadComDel(string _imgName) {
		m_UnitIcon.gameObject.SetActive(true);
		AssetManager.instance.setAssetSprite(_imgName, m_UnitIcon, iconSpriteID.ToString());
	}

	#endregion
}
