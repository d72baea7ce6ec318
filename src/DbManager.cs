/*
 * Loads the game's SQLite database by copying it out of StreamingAssets into persistent storage
 * and opening the copy, and reports progress and failure to LoadingOnces. Awake registers the
 * component with LoadingOnces, an outside caller starts LoadGameData, and SqlDbManager returns
 * null until the coroutine has opened the database.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class DbManager : MonoBehaviour {

    SQLiteDB sqlDbManager;

    public SQLiteDB SqlDbManager()
    {
        if (sqlDbManager != null)
        {
            return sqlDbManager;
        }
        else
            return null;
    }

    void Awake()
    {
        LoadingOnces.Instance.dbManager = this;
    }


    //此函数 外部跳转执行
    public void LoadGameData()
    {
        //本地数据库直接加载
        StartCoroutine(ReadLocal());
    }

    // Use this for initialization
    void Start()
    {
    }


    /// <summary>
    /// 离线数据库
    /// </summary>
    /// <returns></returns>
    IEnumerator ReadLocal()
    {

        Debug.Log("DbManager ReadLocal");
        string dbfilename = "SniperShootData.db";
        byte[] bytes = null;

        string dbpath = Application.streamingAssetsPath + "/" + dbfilename;
        // WWW is used because on some platforms StreamingAssets sits inside a packed archive that
        // plain file APIs cannot read.
        WWW www = new WWW(dbpath);
        yield return www;
        bytes = www.bytes;
        string error = www.error;
        www.Dispose();
        // A failed read only sets the flag, as a failure below does, and leaves the copy as it was.
        if (!string.IsNullOrEmpty(error))
        {
            LoadingOnces.Instance.LoadingDataWrong = true;
            Debug.Log(error);
            yield break;
        }

        // FileMode.Create overwrites any earlier copy, so every load starts from the shipped
        // database.
        string filename = Application.persistentDataPath + "/" + dbfilename;
        try
        {
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                fs.Write(bytes, 0, bytes.Length);
            }


            sqlDbManager = new SQLiteDB();
            sqlDbManager.Open(filename);

            // This step is reported only after Open succeeds. An exception from the write or from
            // the open sets LoadingDataWrong instead.
            LoadingOnces.Instance.AddLoadingStep();
        }
        catch (System.Exception ex)
        {
            LoadingOnces.Instance.LoadingDataWrong = true;


            Debug.Log(ex);
        }


    }

    /// <summary>  简单的的查询例子
    /// 
    /// </summary>
    void ReadDataTest()
    {
        SQLiteQuery query = new SQLiteQuery(sqlDbManager, "SELECT * FROM PakkageWeapon;");
        while (query.Step())
        {
        }

        query.Release();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
