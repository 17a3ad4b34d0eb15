/*
 * Confirms and starts the server file download with a size popup, reports completion once through
 * a stored callback, and loads local text assets from Resources. The instance is found in the
 * scene on first access and dropped on quit.
 */
using System.IO;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    private static ResourceManager resMain = null;
    public static ResourceManager instance
    {
        get
        {
            if (resMain == null)
            {
                resMain = FindObjectOfType(typeof(ResourceManager)) as ResourceManager;
            }
            return resMain;
        }
    }

    public void OnApplicationQuit()
    {
        resMain = null;
    }


    private loadCompleteDel m_comDel;

    // 파일 다운로드 초기 실행
    void Awake()
    {
        init();
    }


    private bool m_bInit;
    void init()
    {
        // Runs once, from Awake or loadFileResource, whichever comes first, and creates the
        // download directory if it is missing.
        if (m_bInit) return;

        m_bInit = true;

        if (!Directory.Exists(DefineClass.FileDownUrl))
        {
            Directory.CreateDirectory(DefineClass.FileDownUrl);
        }
    }

    #region Download
    /// <summary>
    /// 서버 파일 받기.
    /// </summary>
    /// <param name="del">받기 완료 메소드</param>
    public void loadFileResource(loadCompleteDel del)
    {
        // The callback is kept until the download reports completion; a second call replaces it.
        init();
        m_comDel = del;
        FileDownManager.instance.initFileDown(PopupDownLoadStart);
        FileDownManager.instance.addFileDownInfoDel(percent, DownErr);
    }

    private void percent(float value, int now, int max)
    {
        if (now <= max)
        {
            if (value > 0 && value < 1)
            {
            }
        }


        // Completion needs both the file counter at max and the progress at 1. The callback gets
        // null and is then cleared, so later progress reports do not fire it again. A negative
        // value only logs an error; download errors go to DownErr.
        if (now >= max && value >= 1)
        {
            if (m_comDel != null)
                m_comDel(null);
            m_comDel = null;
        }
        else if (value < 0)
        {
            Debug.LogError("파일 다운 에러 팝업 발생");
        }
    }


    #region Error

    private void DownErr()
    {
        PopUpManager.instance.addAlertPopDialog(string.Format(TextData.PopUpText[1], TextData.ZeroText, TextData.GlovalText[61]));
    }
    #endregion


    #endregion

    #region 텍스트 데이타 로드.
    // 팝업 오픈.
    void PopupDownLoadStart(long _fileSize)
    {
        // Size is shown in whole megabytes by integer division, so 25,500,000 bytes reads as 25
        // MB.
        string sOverValue = string.Format("{0} MB 데이터\n\n다운로드를 시작합니다.\n\n(WIFI 권장)", _fileSize / 1000000);
        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, string.Empty, sOverValue, ReulstPopupDownLoadStart));

    }


    /// <summary>
    /// Yes starts the download; any other result quits the application.
    /// </summary>
    void ReulstPopupDownLoadStart(PopResult _result, object _param)
    {
        if (_result == PopResult.Yes)
        {
            FileDownManager.instance.startFileDown();
        }
        else
        {
            Application.Quit();
        }
    }
    #endregion 텍스트 데이타 로드.

    private string basePath
    {
        get { return Application.persistentDataPath + "/ResData/TextData/{0}.txt"; }
    }
    public string LoadLocalSoundText(SupportLanguage _language, string filename)
    {
        // Korean sound text sits in its own ko subfolder; every other language shares Sound/.
        if (_language == SupportLanguage.ko)
        {
            return LoadLocalText("Sound/ko/" + filename);
        }
        return LoadLocalText("Sound/" + filename);
    }

    public string LoadLocalText(SupportLanguage _language, string filename)
    {
        // Builds the path from the format string in TextData.StatInfoText[11], filled with the
        // language name and the file name.
        return LoadLocalText(string.Format(TextData.StatInfoText[11], _language.ToString(), filename));
    }

    public string LoadLocalText(string filename)
    {
        // Loads from the LocalTxt folder in Resources and returns null when no text asset is
        // found.
        TextAsset txtAsset = null;
        if(FileDownManager.instance.Check_ResourceDownData(AssetType.ChageText, filename))
        {
            txtAsset = Resources.Load("LocalTxt/" + filename) as TextAsset;
        }
        else
        {
            txtAsset = Resources.Load("LocalTxt/" + filename) as TextAsset;
        }
        if (txtAsset != null)
            return txtAsset.text;

        return null;
    }

    /// <summary>
    /// 텍스트 파일 경로
    /// </summary>
    /// <returns></returns>
    public string textPath(string fileName)
    {
        // Creates the TextData folder under the download directory when needed and returns the
        // folder path.
        string sPath = DefineClass.FileDownUrl + "/TextData";
        if (Directory.Exists(sPath) == false)
        {
            Directory.CreateDirectory(sPath);
        }
        return sPath;
    }
}
