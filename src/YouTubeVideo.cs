/*
 * Looks up a URL by episode and stage in a table that is loaded once into a static list. GetURL
 * calls Init, which on its first call fills listVideo from GetYouTubeVideoList. That method reads
 * a TextAsset from an asset bundle through Manager_AssetBundle, passes its text to
 * Encryptor.GetDecryptString and parses the result with CSVReader into YouTubeData rows.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class YouTubeVideo : MonoBehaviour
{
    public static bool OnInit = false;

    public static List<YouTubeData> listVideo = new List<YouTubeData>();

    public static string GetURL(int EpisodeIndex, int StageIndex)
    {
        Init(); // 대입 될 것은 무조건 대비

        string strResult = string.Empty;

        if (listVideo != null)
        {
            for (int i = 0; i < listVideo.Count; i++)
            {
                // The first row matching both indices wins; with no match the empty string is
                // returned.
                if (listVideo[i].Episode == EpisodeIndex && listVideo[i].Stage == StageIndex)
                {
                    strResult = listVideo[i].URL;
                    break;
                }
            }
        }

        return strResult;
    }


    public static void Init()
    {
        if (OnInit == true)
        {
            return;
        }

        // The flag is set before loading, so later calls never reload, even if this load yields no
        // rows.
        OnInit = true;
        listVideo.Clear();

        listVideo = GetYouTubeVideoList();
    }

    public static List<YouTubeData> GetYouTubeVideoList()
    {
        List<YouTubeData> results = new List<YouTubeData>();

        string strData = string.Empty;
        if (String.IsNullOrEmpty(strData))
        {
            string strBundleName = "youtube";
            string strObjectName = "YouTube";
            if (Manager_AssetBundle.instance != null)
            {
                TextAsset textAsset = (TextAsset)Manager_AssetBundle.instance.GetObject(strBundleName, strObjectName, typeof(TextAsset));
                if (textAsset != null)
                {
                    strData = textAsset.text;
                }
            }
        }
        string strResult = Encryptor.GetDecryptString(strData, true);

        List<Dictionary<string, object>> file = CSVReader.Read(strResult);


        for (int i = 0; i < file.Count ; i++)
        {
            YouTubeData tmpData = new YouTubeData();

            // Each CSV row must carry Episode, Stage and URL columns, and Convert.ToInt32 throws
            // on text that is not an integer.
            tmpData.Episode = System.Convert.ToInt32 ( file[i]["Episode"] );
            tmpData.Stage = System.Convert.ToInt32 ( file[i]["Stage"] );
            tmpData.URL = file[i]["URL"].ToString ();
            results.Add ( tmpData );
        }

        return results;
    }
    

}

public class YouTubeData
{
    public int Episode;
    public int Stage;
    public string URL;
}
