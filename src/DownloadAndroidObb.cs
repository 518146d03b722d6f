using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Download Android OBB: This script runs at the beginning of the game and manages the download of the Obb file. 
/// </summary>
public class DownloadAndroidObb : MonoBehaviour {

    //File path to the expansion file
    string expPath;
    /// <summary>
    /// Accumulates every message passed to log, one per line; this file never reads it back.
    /// </summary>
    string logtxt = "";
    //nextScene is the default scene name that is to be loaded after the OBB is downloaded
    string nextScene = "Start";
    /// <summary>
    /// Guards the load in loadLevel so the scene is requested at most once per component instance.
    /// </summary>
    bool downloadStarted = false;

    void Start () {   
        StartCoroutine (StartDownload());
    }

    void log(string t)
    {
        logtxt += t + "\n";
        print ("MYLOG " + t);
    }

    IEnumerator StartDownload()
    {
        Debug.Log("DownloadOBB.StartDownload");

        // Checks whether the game is running on an Android device
        if (!GooglePlayDownloader.RunningOnAndroid()) {
            Debug.Log("DownloadOBB. Not running android - quitting");

            // Prints a message on the screen if this game is not running on the phone
            GUI.Label(new Rect(10, 10, Screen.width-10, 20), "GooglePlayDownloader only on Android device!");
            // Ends here on non-Android platforms, so nextScene is never loaded; GUI.Label only
            // draws when called from OnGUI, so this call from a coroutine shows nothing.
            yield break;
        }

        // Get the path to Obb file
        expPath = GooglePlayDownloader.GetExpansionFilePath ();
        Debug.Log("DownloadOBB. Get expansion path: " +expPath);
        if (expPath == null) {
            Debug.Log("DownloadOBB. External storage not available");

            //If external storage is not available, prints the message on the screen
            GUI.Label(new Rect(10, 10, Screen.width-10, 20), "External storage is not available!");
            yield break;
        }        

        // Check if OBB file exists
        string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        Debug.Log("DownloadOBB. Get main path: " +mainPath);
        if (mainPath != null) {
            Debug.Log("DownloadOBB. Main path is not null, loading level now");
            // If it exists then skip downloading and load the next level
            StartCoroutine (loadLevel ());
            // The file is already present, so loadLevel finds it on its first poll half a second
            // later.
            yield break;
        }   

        // If Obb file does not exist then starting the download Obb
        Debug.Log("DownloadOBB. Main path is null, Fetching OBB now");
        GooglePlayDownloader.FetchOBB();
        // FetchOBB does not wait for the download, so loadLevel polls until the main file appears.
        StartCoroutine (loadLevel ());
    }


    protected IEnumerator loadLevel() {

        string mainPath;
        // Polls every 0.5 seconds with no limit; if the download never finishes this loop never
        // ends and the next scene is never loaded.
        do {
            yield return new WaitForSeconds(0.5f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            log ("waiting mainPath " + mainPath);
            Debug.Log("DownloadOBB.Loadlevel. waiting main OBB Path/Download");

        } while (mainPath == null);

        //Checks weather it already once tried to load the main Download file
        if (!downloadStarted) {
            downloadStarted = true;

            Debug.Log("DownloadOBB.Loadlevel.Load from URI");

            string uri ="file://" + mainPath;

            log ("downloading " + uri);
            // Version 2 is the cache key; changing it makes Unity treat the cached copy as stale
            // and reload it.
            WWW www = WWW.LoadFromCacheOrDownload(uri, 2);

            yield return www;

            // On error the scene is not loaded and downloadStarted stays true, so nothing retries.
            if (www.error !=  null) {
                log ("wwww error " + www.error);
                Debug.Log("DownloadOBB.Loadlevel www error" +www.error);
            } else {
                //loads the default scene
                Debug.Log("DownloadOBB.Loadlevel sucess: loading scene:" + nextScene);
                Application.LoadLevel(nextScene);
            }
        }   
    }


}
