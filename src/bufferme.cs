/*
 * Keeps an offline queue of encrypted gameplay records in PlayerPrefs and uploads them one at a
 * time. The same AES routine also stores login tokens, the username and the child profiles.
 * BufferCode encrypts a record and appends it under keys prefixed with the current username, and
 * bufferme_start and bufferme_end act as the queue head and tail. The coroutine started in Awake
 * polls every 3 seconds. When the queue is non-empty and a connectivity request succeeds, it
 * decrypts the head record, posts its fields with the stored bearer token, and advances the head
 * only on success. Nothing is queued or sent while the current child name is GUEST.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System;

public class bufferme : MonoBehaviour {

    /// <summary>
    /// Shared text that AddDebugText appends to and OnGUI draws; it keeps growing until a left
    /// mouse release in Update clears it.
    /// </summary>
    public static string DebugText = string.Empty;


    public static void AddDebugText(string addtext)
    {
        DebugText += addtext;
    }

    void OnGUI() {
		// The overlay appears for any stored webservice value other than this address, including
		// when the key is unset, because GetString then returns an empty string.
		if(PlayerPrefs.GetString("webservice")!="https://api.cyvalia.example/api/")
		{
			// The label is drawn in black at the origin, then again one pixel right and down in a
			// second colour, so the black copy shows as a shadow under it.
			GUI.contentColor= new Color(0f,0f,0f);
			GUI.Label(new Rect(0f, 0f, Screen.width, Screen.height),"-------------"+PlayerPrefs.GetString("gameId")+"---------- "+button_loginok.GetClientId()+" "+button_loginok.GetClientSecret()+" -------------"+button_loginok.basicurl+"------------\n"+DebugText);
			GUI.contentColor= new Color(200f,200f,200f);
			GUI.Label(new Rect(1f, 1f, Screen.width, Screen.height),"-------------"+PlayerPrefs.GetString("gameId")+"---------- "+button_loginok.GetClientId()+" "+button_loginok.GetClientSecret()+" -------------"+button_loginok.basicurl+"------------\n"+DebugText);
		}
        
    }


    /// <summary>
    /// Records are encrypted before they enter the queue, so every stored entry is Base64
    /// ciphertext that the upload loop has to Decrypt.
    /// </summary>
    public static void BufferCode(string codeandsave)
    {
        
        AddToBuffer(Encrypt(codeandsave));
    }

    /// <summary>
    /// Entries are stored at username + "bufferme" + index. Each write goes to the tail index, then
    /// the tail advances by one.
    /// </summary>
    static void AddToBuffer(string json)
    {
        if (GetKidName() == "GUEST")
            return;
        int end = PlayerPrefs.GetInt(GetUsername() + "bufferme_end");
        // When head equals tail, both are reset to 0 so indices restart instead of growing. For
        // example, head 3 and tail 3 put the new record in slot 0 and leave head 0 and tail 1.
        if (BufferEmpty())
        {
            end = 0;
            PlayerPrefs.SetInt(GetUsername() + "bufferme_start", 0);
        }
        PlayerPrefs.SetString(GetUsername() + "bufferme" + end, json);
        end++;
        PlayerPrefs.SetInt(GetUsername() + "bufferme_end", end);
        
        
    }

    /// <summary>
    /// A guest is treated as an empty queue, so the upload loop does nothing while a guest plays.
    /// Otherwise the queue is empty exactly when head equals tail.
    /// </summary>
    static bool BufferEmpty()
    {
        if (GetKidName() == "GUEST")
            return true;
        if (PlayerPrefs.GetInt(GetUsername() + "bufferme_start") == PlayerPrefs.GetInt(GetUsername() + "bufferme_end"))
            return true;
        return false;
    }

    /// <summary>
    /// Runs for the life of the component and handles at most one record per 3-second cycle. A
    /// failed upload leaves the head in place, so the same record is retried on the next cycle.
    /// </summary>
    IEnumerator CheckInternetconnection()
    {
        for (; ; )
        {
            if (!BufferEmpty())
            {
                float checkTimer = 0;
                WWW Internet = new WWW("http://www.google.com/");
                yield return Internet;

                // Any error from the reachability request counts as offline. checkTimer is then 4,
                // and the upload below runs only when it stays 0.
                if (Internet.error != null)
                {
                    checkTimer = 4;
                }
                else
                {
                    checkTimer = 0;
                }


                if (checkTimer <= 3)
                {

                    
                    
                    int sync_index = PlayerPrefs.GetInt(GetUsername() + "bufferme_start");
                    
                    string json = PlayerPrefs.GetString(GetUsername() + "bufferme" + sync_index);

                    
                    // A head already at or past the tail means there is nothing to send in this
                    // cycle.
                    if (sync_index < PlayerPrefs.GetInt(GetUsername() + "bufferme_end"))
                    {
                        WWWForm dataform = new WWWForm();
  Hashtable headers = dataform.headers;
                        string uncoded = Decrypt(json);
                        // Decrypted records are flat "name;value;name;value" text, so even indices
                        // hold field names and the next index holds the value. Only the eight
                        // names checked below are copied into the form.
                        string[] myList = uncoded.Split(';');
                        for(int key=0;key<myList.Length;key+=2)
                        {
                            if (myList[key] == "child_id")
                                dataform.AddField("child_id", myList[key + 1]);
                            if (myList[key] == "started_date")
                                dataform.AddField("started_date", myList[key + 1]);
                            if (myList[key] == "finished_date")
                                dataform.AddField("finished_date", myList[key + 1]);
                            if (myList[key] == "level")
                                dataform.AddField("level", myList[key + 1]);
                            if (myList[key] == "mode")
                                dataform.AddField("mode", myList[key + 1]);
                            if (myList[key] == "finished")
                                dataform.AddField("finished", myList[key + 1]);
                            if (myList[key] == "score")
                                dataform.AddField("score", myList[key + 1]);
                            if (myList[key] == "penalty")
                                dataform.AddField("penalty", myList[key + 1]);
                        }
                        // The headers were taken from this same form, so they carry the form's
                        // content type for these raw bytes; the Authorization entry is added to
                        // that hashtable.
                        byte[] rawData = dataform.data;

   // GetToken returns an empty string when no token was saved, in which case the header is just
   // "Bearer ".
   headers["Authorization"] = "Bearer " + GetToken();
                        WWW datalink = new WWW(button_loginok.urlroot + "score", rawData, headers);
						AddDebugText("CONNECTING : "+button_loginok.urlroot+"score\n");
						AddDebugText("JSON DATA : "+uncoded+"\n");
						yield return datalink;

						if (datalink.error == null)
                        {


                            // On success the slot is deleted and the head moves on, so the next
                            // cycle sends the following record. Once head reaches tail, the queue
                            // counts as empty.
                            PlayerPrefs.DeleteKey(GetUsername() + "bufferme" + sync_index); sync_index++;
                            PlayerPrefs.SetInt(GetUsername() + "bufferme_start", sync_index);
							AddDebugText("SENDING COMPLETED!\n");
                        }
                        else
                        {
							AddDebugText("SENDING FAILED : "+datalink.error+"\n");
                        }

                    }


                }

            }
            else
			{
                BGM.Log("Bufferme EMPTY");
			}



            yield return new WaitForSeconds(3);
        }

        
    }



    /// <summary>
    /// Creates head and tail keys at 0 for the username stored at this moment. Every later call
    /// rebuilds the prefix from GetUsername, so a different username works on its own separate
    /// queue.
    /// </summary>
    void Awake()
    {
        if (!PlayerPrefs.HasKey(GetUsername() + "bufferme_start"))
            PlayerPrefs.SetInt(GetUsername() + "bufferme_start", 0);
        if (!PlayerPrefs.HasKey(GetUsername() + "bufferme_end"))
            PlayerPrefs.SetInt(GetUsername() + "bufferme_end", 0);



        StartCoroutine(CheckInternetconnection());

    }


    // Update is called once per frame
    void Update()
    {
        // Any left-button release wipes the overlay text.
        if (Input.GetMouseButtonUp(0))
            DebugText = string.Empty;

    }




    /// <summary>
    /// AES in CBC mode with a fixed zero IV, shared with Decrypt, and PKCS7 padding. The output
    /// is Base64. The key is cut to 16 UTF-8 characters, which gives a 128-bit key.
    /// </summary>
    public static string Encrypt(string toEncrypt)
    {
       
        string key = "PLACEHOLDER_ENCRYPTION_KEY";

		// Only the first 16 characters of the key are used
		string keyRMCompat = key;
		if(key.Length > 16){
			keyRMCompat = key.Substring(0,16);
		}

		// Get the Key bytes
		byte[] keyArray = UTF8Encoding.UTF8.GetBytes(keyRMCompat);

		// Get the bytes to encrypt
		byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

		// Create a RijndaelManaged object
		// with the specified key and AES.
		RijndaelManaged rDel = new RijndaelManaged();

		rDel.Key = keyArray;
		rDel.Mode = CipherMode.CBC;
		rDel.IV = new byte[16];
		rDel.Padding = PaddingMode.PKCS7;

		// Create the encryptor from this instance
		ICryptoTransform cTransform = rDel.CreateEncryptor();

		// Encrypt the data
		byte[] cipherArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

		// return Base64 encoded string
		return Convert.ToBase64String(cipherArray, 0, cipherArray.Length);
	}
	/// <summary>
	/// Must use the same key, IV, mode and padding as Encrypt. Input that is not valid Base64 makes
	/// FromBase64String throw.
	/// </summary>
	public static string Decrypt(string toDecrypt)
	{
		
		
		string key = "PLACEHOLDER_ENCRYPTION_KEY";

		// Only the first 16 characters of the key are used
		string keyRMCompat = key;
		if(key.Length > 16){
			keyRMCompat = key.Substring(0,16);
		}

		// Get the Key Bytes
		byte[] keyArray = UTF8Encoding.UTF8.GetBytes(keyRMCompat);

		// Get the encrypted bytes from base64 string
		byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);

		// Create a RijndaelManaged object from the specified key and AES.
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.CBC;
		rDel.IV = new byte[16];
		rDel.Padding = PaddingMode.PKCS7;

		// Create a decrytor from this instance
		ICryptoTransform cTransform = rDel.CreateDecryptor();

		// Decrypt the data
		byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);

		// Return string
		return UTF8Encoding.UTF8.GetString(resultArray);
	}




    /// <summary>
    /// Both tokens are stored under fixed keys that do not depend on the username, so each new call
    /// overwrites the previous pair.
    /// </summary>
    public static void SetTokens(string token,string refresh)
    {
        
        string toEncrypt = Encrypt(token);
		PlayerPrefs.SetString("savetoken",toEncrypt);
		
        toEncrypt = Encrypt(refresh);
		PlayerPrefs.SetString("saverefresh", toEncrypt);
				


    }
    /// <summary>
    /// A missing key yields an empty string, not null. GetRefresh follows the same pattern for the
    /// refresh token.
    /// </summary>
    public static string GetToken()
    {
                

        string token;
        if (PlayerPrefs.HasKey("savetoken"))
        {
            token = PlayerPrefs.GetString("savetoken");
            token = Decrypt(token);
        }
        else
            token = string.Empty;
        return token;
    }
    public static string GetRefresh()
    {


        string token;
        if (PlayerPrefs.HasKey("saverefresh"))
        {
            token = PlayerPrefs.GetString("saverefresh");
            token = Decrypt(token);
        }
        else
            token = string.Empty;
        return token;
    }





    /// <summary>
    /// The username is the prefix of every queue key, so changing it switches AddToBuffer and the
    /// upload loop to another queue.
    /// </summary>
    public static void SetUsername(string name)
    {

        string toEncrypt = Encrypt(name);
        PlayerPrefs.SetString("usernamesaved", toEncrypt);
        



    }
    /// <summary>
    /// When nothing is saved this returns an empty string, and the queue keys then have no prefix.
    /// </summary>
    public static string GetUsername()
    {


        string username;
        if (PlayerPrefs.HasKey("usernamesaved"))
        {
            username = PlayerPrefs.GetString("usernamesaved");
            username = Decrypt(username);
        }
        else
            username = string.Empty;
        return username;
    }

    /// <summary>
    /// Stores the highest slot index rather than the count, and GetMaxNrKids adds 1 back.
    /// SetMaxNrKids(3) stores 2, and GetMaxNrKids then returns 3.
    /// </summary>
    public static void SetMaxNrKids(int id)
    {

        PlayerPrefs.SetInt("nrnamessaved", id-1);



    }
    /// <summary>
    /// Deletes name and gender slots up to the current count. The childidsaved entries and the
    /// nrnamessaved value are kept, so GetMaxNrKids still reports the old count.
    /// </summary>
    public static void RemoveAllKids()
    {
        for (int i = 0; i < GetMaxNrKids(); i++)
        {
            PlayerPrefs.DeleteKey("namessaved" + i);
            PlayerPrefs.DeleteKey("genderssaved" + i);
        }
    }

    /// <summary>
    /// id is the slot index. The stored highest index is raised only if nrnamessaved already
    /// exists: stored 2 and id 5 give 5, which is a count of 6. Without that key, saving does not
    /// create it and the count stays 0.
    /// </summary>
    public static void SaveKidsNames(string name, string gender, string childid, int id)
    {

        string toEncrypt = Encrypt(name);
        string gend = Encrypt(gender);
        string cryptchildid = Encrypt(childid);
        
        PlayerPrefs.SetString("namessaved" + id, toEncrypt);
        PlayerPrefs.SetString("genderssaved" + id, gend);
        PlayerPrefs.SetString("childidsaved" + id, cryptchildid);
        if (PlayerPrefs.HasKey("nrnamessaved"))
        {
            int currentid = PlayerPrefs.GetInt("nrnamessaved");
            if (id > currentid)
                PlayerPrefs.SetInt("nrnamessaved", id);

        }



    }

    /// <summary>
    /// Linear scan that decrypts each saved name; the first matching slot wins. It returns -1 when
    /// no slot matches or no count is stored.
    /// </summary>
    public static int GetKidNameId(string kidname)
    {
        for (int i = 0; i < GetMaxNrKids(); i++)
        {

            if (PlayerPrefs.HasKey("namessaved" + i))
            {
                string savedname = Decrypt(PlayerPrefs.GetString("namessaved" + i));
                if (savedname == kidname)
                    return i;
            }
        }

        return -1;

    }
    /// <summary>
    /// A slot with no saved name gives an empty string; LoadKidsGender behaves the same for
    /// genders.
    /// </summary>
    public static string LoadKidsName(int id)
    {


        string kidname;
        if (PlayerPrefs.HasKey("namessaved" + id))
        {
            kidname = PlayerPrefs.GetString("namessaved" + id);
            kidname = Decrypt(kidname);
        }

        else
        {
            kidname = string.Empty;
        }
        return kidname;
    }
    public static string LoadKidsGender(int id)
    {


        string gender;
        if (PlayerPrefs.HasKey("genderssaved" + id))
        {
            gender = PlayerPrefs.GetString("genderssaved" + id);
            gender = Decrypt(gender);
        }

        else
        {
            gender = string.Empty;
        }
        return gender;
    }
    /// <summary>
    /// Returns 0 when no count is stored, so every loop over slots runs zero times until
    /// SetMaxNrKids or a count key exists.
    /// </summary>
    public static int GetMaxNrKids()
    {
        if (PlayerPrefs.HasKey("nrnamessaved"))
            return PlayerPrefs.GetInt("nrnamessaved") + 1;
        return 0;
    }

    /// <summary>
    /// Copies the slot's name into the current-child key, decrypting and re-encrypting it on the
    /// way.
    /// </summary>
    public static void SetKidNameWithID(int id)
    {
        string kidname = LoadKidsName(id);
        string toEncrypt = Encrypt(kidname);
		PlayerPrefs.SetString("childname", toEncrypt);
    }

    public static void SetKidName(string name)
    {

        string toEncrypt = Encrypt(name);
        PlayerPrefs.SetString("childname", toEncrypt);



    }
    /// <summary>
    /// There are three outcomes. A missing key gives an empty string; a key holding an empty string
    /// gives "GUEST" through an Encrypt/Decrypt round trip; otherwise the decrypted stored name is
    /// returned. Only "GUEST" makes AddToBuffer and BufferEmpty skip the queue.
    /// </summary>
    public static string GetKidName()
    {


        string kidname;
        if (PlayerPrefs.HasKey("childname"))
        {
            kidname = PlayerPrefs.GetString("childname");
            if(kidname==string.Empty)
                kidname=Encrypt("GUEST");
            kidname = Decrypt(kidname);
        }
        else
            kidname = string.Empty;
        return kidname;
    }
    /// <summary>
    /// Maps the current child name to its saved child id by scanning every slot. The loop does not
    /// stop at a match, so the last matching slot that has a child id wins. With no match the name
    /// itself is returned, and a missing current-child key yields "GUEST".
    /// </summary>
    public static string GetKidId()
    {
        string kidname;
        string decryptname;
        if (PlayerPrefs.HasKey("childname"))
        {
            kidname = PlayerPrefs.GetString("childname");
            if(kidname==string.Empty)
                kidname=Encrypt("GUEST");
            kidname = Decrypt(kidname);
            
            
            for (int i = 0; i < GetMaxNrKids(); i++)
            {
                
                string cryptname = PlayerPrefs.GetString("namessaved" + i);
                decryptname = Decrypt(cryptname);
                
                if (decryptname == kidname)
                {
                    if (PlayerPrefs.HasKey("childidsaved" + i))
                    {

                        cryptname = PlayerPrefs.GetString("childidsaved" + i);
                        kidname = Decrypt(cryptname);
                    }
                }
            }


        }
        else
            kidname = "GUEST";
        return kidname;




        
    }

}
