/*
 * Builds one gameplay record per session as "name;value" pairs and hands it to bufferme for queued
 * upload. SaveGameStartData has to run first: it stores the start-time pair unencrypted in
 * PlayerPrefs. SaveGameEndedData then appends the end time, child id, game number, score, level,
 * mode, penalty and outcome code, all read from PlayerPrefs. Both methods skip guest children, and
 * the comparison ignores case.
 */
using UnityEngine;

public class oblatra_statistics : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}


    public static void SaveGameStartData()
    {

        string kidid = bufferme.GetKidId();
        kidid = kidid.ToLower();

        
        if (kidid == "guest")
            return;
            
        
        
        // The stored value already contains its "started_date" name, so SaveGameEndedData can put
        // it at the front unchanged. The time is local, in yyyy-MM-dd HH:mm:ss form.
        PlayerPrefs.SetString("SavebufferStartDateTime", "started_date;" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
      
    }

    public static void SaveGameEndedData(bool finished, bool won)
    {
        string buffersend = string.Empty;
        string kidid = bufferme.GetKidId();
        kidid = kidid.ToLower();

        
        if (kidid == "guest")
            return;
        
       
        buffersend = PlayerPrefs.GetString("SavebufferStartDateTime");
        // A finished match ends up like
        // "started_date;T1;finished_date;T2;child_id;ID;gameID;1;score;S;level;L;mode;M;penalty;P;finished;1".
        buffersend += ";finished_date;"+System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        buffersend += ";child_id;" + bufferme.GetKidId();


        // The five known game ids map to numbers 1 to 5. Any other gameId adds no gameID pair.
        if (PlayerPrefs.GetString("gameId") == "match")
            buffersend += ";gameID;" + 1;
        if (PlayerPrefs.GetString("gameId") == "labyrinth")
            buffersend += ";gameID;" + 2;
        if (PlayerPrefs.GetString("gameId") == "puzzle")
            buffersend += ";gameID;" + 3;
        if (PlayerPrefs.GetString("gameId") == "market")
            buffersend += ";gameID;" + 4;
        if (PlayerPrefs.GetString("gameId") == "bookduet")
            buffersend += ";gameID;" + 5;




        if (PlayerPrefs.GetString("gameId") == "match" || PlayerPrefs.GetString("gameId") == "puzzle" || PlayerPrefs.GetString("gameId") == "bookduet")
            buffersend += ";score;" + PlayerPrefs.GetInt("myscore");
        else if (PlayerPrefs.GetString("gameId") == "labyrinth")
            buffersend += ";score;" + PlayerPrefs.GetInt("myscore");
        else
            buffersend += ";score;" + PlayerPrefs.GetInt("myscore");


        buffersend += ";level;" + (PlayerPrefs.GetInt("level"));
        buffersend += ";mode;" + PlayerPrefs.GetInt("mode");
        buffersend += ";penalty;" + PlayerPrefs.GetInt("penalty");



        // Labyrinth codes are 1 for won, 2 for finished without winning and 3 for not finished.
        // The four other games use 1 for finished and 2 for not. An unknown gameId gets no
        // finished pair.
        if (PlayerPrefs.GetString("gameId") == "labyrinth")
        {
            if (finished && won)
                buffersend += ";finished;" + 1;
            else if (finished)
                buffersend += ";finished;" + 2;
            else
                buffersend += ";finished;" + 3;
        }
        if (PlayerPrefs.GetString("gameId") == "puzzle" || PlayerPrefs.GetString("gameId") == "market" || PlayerPrefs.GetString("gameId") == "match" || PlayerPrefs.GetString("gameId") == "bookduet")
        {
            if (finished)
                buffersend += ";finished;" + 1;
            else
                buffersend += ";finished;" + 2;
            
        }


        bufferme.BufferCode(buffersend);

        BGM.Log("SaveGameEndedData:" + buffersend);

    }


}
