/*
 * Caches Resources assets by name with a reference count. LoadAsset makes an entry on the first
 * request and starts LoadAssetCoroutine. Later requests raise refCount and queue their delegate;
 * if the asset is already loaded, they start a coroutine that reports one frame later. The
 * coroutine calls each queued delegate once, unless the entry was released or replaced meanwhile.
 * Maps skip this cache and use a load number that cancels older loads, while sound clips sit in a
 * plain name cache and load synchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 유닛, 맵, 스프라이트 콜렉션, 텍스쳐, 폰트, 유닛 효과음을 Resources 에서 읽어 이름으로 들고 있는다.
/// 읽기는 한 프레임 뒤에 끝나며 끝나면 넘겨받은 완료 델리게이트를 에셋 이름으로 부른다.
/// 같은 이름을 여러 번 읽으면 참조 수가 늘고 ReleaseAsset 이 그만큼 줄여 0 이 되면 놓는다.
/// </summary>
public class AssetManager : MonoBehaviour
{
	const string UnitPath = "Unit/";
	const string MapPath = "Map/";
	const string MapName = "Map_";
	const string SpriteCollectionPath = "SpriteCollection/";
	const string TextSpriteName = "TextSprite_";
	const string FontPath = "Font/Font_";
	const string FxSoundPath = "Sound/Unit/";

	/// <summary>
	/// path is the Resources path. bLoaded turns true once the async load finishes, even on
	/// failure. comDelList holds the delegates still to be called.
	/// </summary>
	class AssetData
	{
		public string path;
		public Object asset;
		public int refCount;
		public bool bLoaded;
		public List<assetLoadCompleteDel> comDelList = new List<assetLoadCompleteDel>();
	}

	private static AssetManager m_instance = null;
	/// <summary>
	/// Created on first access, on a new GameObject that survives scene loads.
	/// </summary>
	public static AssetManager instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("AssetManager");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<AssetManager>();
			}
			return m_instance;
		}
	}

	private Dictionary<string, AssetData> m_AssetDic = new Dictionary<string, AssetData>();
	private Dictionary<string, AudioClip> m_FxSoundDic = new Dictionary<string, AudioClip>();

	private Object m_MapAsset;
	/// <summary>
	/// Raised by every LoadMap and ReleaseMap; a map coroutine whose number no longer matches stops
	/// before instantiating. Example: LoadMap(3) takes 1 and LoadMap(4) takes 2, so map 3's
	/// coroutine sees 1 != 2 and quits.
	/// </summary>
	private int m_nMapLoadNo;

	#region 언어
	public void LoadFont(SupportLanguage _language, assetLoadCompleteDel _del)
	{
		LoadAsset(FontPath + _language.ToString(), FontPath + _language.ToString(), _del);
	}

	// 언어별 글자 이미지 스프라이트 콜렉션
	public void LoadTextSpriteCollection(SupportLanguage _language, assetLoadCompleteDel _del)
	{
		string name = TextSpriteName + _language.ToString();
		LoadAsset(name, SpriteCollectionPath + name, _del);
	}
	#endregion

	#region 유닛, 맵
	public void LoadUnit(string _name, assetLoadCompleteDel _del)
	{
		LoadAsset(_name, UnitPath + _name, _del);
	}

	/// <summary>
	/// 맵 프리팹을 읽어 "Map_{번호}" 로 만든다. 맵의 MapInfo 가 깨어나며 CastleManager 에 알린다.
	/// 다 읽기 전에 ReleaseMap 이나 다른 LoadMap 이 오면 앞의 것은 만들지 않는다.
	/// </summary>
	public void LoadMap(int _nMapID)
	{
		m_nMapLoadNo++;
		StartCoroutine(LoadMapCoroutine(_nMapID, m_nMapLoadNo));
	}

	IEnumerator LoadMapCoroutine(int _nMapID, int _nLoadNo)
	{
		ResourceRequest request = Resources.LoadAsync(MapPath + MapName + _nMapID, typeof(MapInfo));
		yield return request;

		if (_nLoadNo != m_nMapLoadNo) yield break;

		m_MapAsset = request.asset;
		if (m_MapAsset == null)
		{
			Debug.LogError("Map Load Fail : " + _nMapID);
			yield break;
		}
		MapInfo mapInfo = Instantiate(m_MapAsset) as MapInfo;
		mapInfo.gameObject.name = MapName + _nMapID;
	}

	public void ReleaseMap()
	{
		m_nMapLoadNo++;
		m_MapAsset = null;
	}
	#endregion

	#region 스프라이트 콜렉션, 텍스쳐
	public string LoadSpriteCollection(MoneyType _type, assetLoadCompleteDel _del)
	{
		return LoadSpriteCollection(_type, _del, false);
	}

	public string LoadSpriteCollection(MoneyType _type, assetLoadCompleteDel _del, bool _isEquip)
	{
		string name = TextData.TexCollectionAssetName(_type, _isEquip);
		LoadAsset(name, SpriteCollectionPath + name, _del);
		return name;
	}

	public string LoadBossIconSpriteCollection(assetLoadCompleteDel _del)
	{
		string name = TextData.BossIconAsset;
		LoadAsset(name, SpriteCollectionPath + name, _del);
		return name;
	}

	public string LoadSkillTex(int _nSkillID, assetLoadCompleteDel _del)
	{
		return LoadTexture(TextData.TextureAssetPath(MoneyType.SkTex, _nSkillID), _del);
	}

	public string LoadWorldMapTex(int _nMapIdx, assetLoadCompleteDel _del)
	{
		return LoadTexture(TextData.TextureAssetPath(MoneyType.WorldMapTex, _nMapIdx), _del);
	}

	public string LoadingTex(int _nImgNo, assetLoadCompleteDel _del)
	{
		return LoadTexture(TextData.TextureAssetPath(MoneyType.Loading, _nImgNo), _del);
	}

	public string LoadLevelPackageTex(int _nPackageNum, assetLoadCompleteDel _del)
	{
		return LoadTexture(TextData.TextureAssetPath(MoneyType.LevelPackageTex, _nPackageNum), _del);
	}

	string LoadTexture(string _name, assetLoadCompleteDel _del)
	{
		LoadAsset(_name, _name, _del);
		return _name;
	}

	/// <summary>
	/// 타이틀이 끝날 때 자주 쓰는 아이콘 콜렉션을 미리 읽어 계속 들고 있는다.
	/// </summary>
	public void initAlwaysLoadAsset()
	{
		// Each call adds a reference with no delegate, keeping these collections cached until they
		// are released.
		LoadSpriteCollection(MoneyType.Mon, null);
		LoadSpriteCollection(MoneyType.Equip, null);
		LoadSpriteCollection(MoneyType.UpMtr, null);
		LoadSpriteCollection(MoneyType.EtcIt, null);
		LoadSpriteCollection(MoneyType.PmtMtr, null, true);
		LoadSpriteCollection(MoneyType.PmtMtr, null, false);
		LoadBossIconSpriteCollection(null);
	}

	public Texture getAssetTexture(string _name)
	{
		return getAsset(_name) as Texture;
	}

	public Object getAssetPrefab(string _name)
	{
		return getAsset(_name);
	}

	/// <summary>
	/// 읽어 둔 스프라이트 콜렉션의 스프라이트로 바꾼다.
	/// </summary>
	public void setAssetSprite(string _assetName, tk2dBaseSprite _sprite, string _spriteName)
	{
		// Returns quietly if the collection is not loaded yet or was released, or if the sprite is
		// null.
		GameObject collectionObj = getAsset(_assetName) as GameObject;
		if (collectionObj == null || _sprite == null) return;

		tk2dSpriteCollectionData collection = collectionObj.GetComponent<tk2dSpriteCollectionData>();
		if (collection != null)
		{
			_sprite.SetSprite(collection, _spriteName);
		}
	}

	Object getAsset(string _name)
	{
		AssetData data;
		if (!string.IsNullOrEmpty(_name) && m_AssetDic.TryGetValue(_name, out data))
		{
			return data.asset;
		}
		return null;
	}
	#endregion

	#region 효과음
	public AudioClip LoadFxSound(string _name)
	{
		AudioClip clip;
		if (!m_FxSoundDic.TryGetValue(_name, out clip))
		{
			// Loaded synchronously on first use. A missing clip is cached as null too, so it is
			// not looked up again.
			clip = Resources.Load(FxSoundPath + _name) as AudioClip;
			m_FxSoundDic.Add(_name, clip);
		}
		return clip;
	}

	public void releaseAllFxSound()
	{
		m_FxSoundDic.Clear();
	}
	#endregion

	#region 읽기, 놓기
	void LoadAsset(string _name, string _path, assetLoadCompleteDel _del)
	{
		AssetData data;
		// A new name creates the entry and starts loading. A name that is still loading only gets
		// its delegate queued below, and the coroutine already running will call it.
		if (!m_AssetDic.TryGetValue(_name, out data))
		{
			data = new AssetData();
			data.path = _path;
			m_AssetDic.Add(_name, data);
			StartCoroutine(LoadAssetCoroutine(_name, data));
		}
		else if (data.bLoaded)
		{
			// 이미 있어도 완료는 다음 프레임에 알린다.
			StartCoroutine(LoadAssetCoroutine(_name, data));
		}

		// Each call counts as one reference, whether or not it passes a delegate.
		data.refCount++;
		if (_del != null)
		{
			data.comDelList.Add(_del);
		}
	}

	IEnumerator LoadAssetCoroutine(string _name, AssetData _data)
	{
		if (!_data.bLoaded)
		{
			ResourceRequest request = Resources.LoadAsync(_data.path);
			yield return request;

			_data.asset = request.asset;
			// Set even when the asset is null, so later requests do not retry the load.
			_data.bLoaded = true;
			if (_data.asset == null)
			{
				Debug.LogError("Asset Load Fail : " + _data.path);
			}
			else if (_data.path.StartsWith(UnitPath) && _data.asset is GameObject)
			{
				int assetID;
				int.TryParse(_name, out assetID);
				UnitPoolManager.instance.set_BlankUnitAttack((GameObject)_data.asset, assetID);
			}
		}
		else
		{
			// The asset is already loaded, so completion is still reported a frame later and never
			// inside the load call.
			yield return null;
		}

		// 기다리는 동안 놓였으면 알리지 않는다.
		AssetData nowData;
		// A release to 0, or a reload that created a new entry, leaves this entry out of the
		// dictionary, and its delegates are then not called.
		if (!m_AssetDic.TryGetValue(_name, out nowData) || nowData != _data) yield break;

		// The list is copied and cleared before the calls, so a delegate that loads again adds to
		// a fresh list and no delegate is called twice.
		List<assetLoadCompleteDel> delList = new List<assetLoadCompleteDel>(_data.comDelList);
		_data.comDelList.Clear();
		for (int i = 0; i < delList.Count; i++)
		{
			delList[i](_name);
		}
	}

	public void ReleaseAsset(string _name)
	{
		AssetData data;
		if (string.IsNullOrEmpty(_name) || !m_AssetDic.TryGetValue(_name, out data)) return;

		data.refCount--;
		if (data.refCount <= 0)
		{
			m_AssetDic.Remove(_name);
		}
	}

	// 게임 재시작(언어 변경 포함)과 종료 때 모든 에셋을 놓는다.
	public void OnApplicationQuit()
	{
		// Stopping coroutines first keeps pending loads from calling delegates or building a map
		// after the clear.
		StopAllCoroutines();
		m_AssetDic.Clear();
		m_FxSoundDic.Clear();
		ReleaseMap();
	}
	#endregion
}
