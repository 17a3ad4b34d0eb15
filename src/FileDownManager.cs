using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 추가 리소스 파일 다운로드. initFileDown 이 받을 파일을 확인해 있으면 크기를 알려 묻고(DownLoadPopup),
/// startFileDown 이 받아 DefineClass.FileDownUrl 아래에 저장한다. 진행은 DownPerReturn(비율, 받은 수, 전체 수)로,
/// 받을 것이 없으면 확인 직후 (1, 0, 0) 으로 끝을 알린다. 실패하면 비율 -1 과 에러 델리게이트.
/// </summary>
public class FileDownManager : MonoBehaviour
{
	class FileDownInfo
	{
		public string url;
		public string path;
		public long size;
	}

	private static FileDownManager m_instance = null;
	public static FileDownManager instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject go = new GameObject("FileDownManager");
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<FileDownManager>();
			}
			return m_instance;
		}
	}

	private List<FileDownInfo> m_DownList = new List<FileDownInfo>();
	private DownLoadPopup m_PopupDel;
	private DownPerReturn m_PerDel;
	private voidDel m_ErrDel;

	public void initFileDown(DownLoadPopup _popupDel)
	{
		m_PopupDel = _popupDel;
		StartCoroutine(CheckFileDown());
	}

	public void addFileDownInfoDel(DownPerReturn _perDel, voidDel _errDel)
	{
		m_PerDel = _perDel;
		m_ErrDel = _errDel;
	}

	IEnumerator CheckFileDown()
	{
		yield return null;

		// 이미 받은 파일은 뺀다.
		long totalSize = 0;
		for (int i = m_DownList.Count - 1; i >= 0; i--)
		{
			if (File.Exists(m_DownList[i].path))
				m_DownList.RemoveAt(i);
			else
				totalSize += m_DownList[i].size;
		}

		if (m_DownList.Count == 0)
		{
			sendPer(1f, 0, 0);
		}
		else if (m_PopupDel != null)
		{
			m_PopupDel(totalSize);
		}
	}

	public void startFileDown()
	{
		StartCoroutine(FileDown());
	}

	IEnumerator FileDown()
	{
		int nMax = m_DownList.Count;
		for (int i = 0; i < nMax; i++)
		{
			FileDownInfo info = m_DownList[i];
			WWW www = new WWW(info.url);
			while (!www.isDone)
			{
				sendPer((i + www.progress) / nMax, i, nMax);
				yield return null;
			}

			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError("File Down Error : " + info.url + " " + www.error);
				www.Dispose();
				sendPer(-1f, i, nMax);
				if (m_ErrDel != null) m_ErrDel();
				yield break;
			}

			string dir = Path.GetDirectoryName(info.path);
			if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
			File.WriteAllBytes(info.path, www.bytes);
			www.Dispose();
		}
		m_DownList.Clear();
		sendPer(1f, nMax, nMax);
	}

	void sendPer(float _per, int _now, int _max)
	{
		if (m_PerDel != null) m_PerDel(_per, _now, _max);
	}

	/// <summary>
	/// 이 파일의 받은 데이터가 다운로드 폴더에 있으면 true.
	/// </summary>
	public bool Check_ResourceDownData(AssetType _type, string _fileName)
	{
		string path;
		if (_type == AssetType.ChageText || _type == AssetType.AddText)
			path = DefineClass.FileDownUrl + "/TextData/" + _fileName + ".txt";
		else
			path = DefineClass.FileDownUrl + "/" + _type.ToString() + "/" + _fileName;
		return File.Exists(path);
	}
}
