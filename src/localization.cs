/*
 * Chooses a language index from PlayerPrefs, or from the system language when none is stored,
 * loads the matching text resource and splits it into lines. GetTextWithKey then finds "key=value"
 * lines. myList is static, so lookups need some instance's Awake to have run first, and the most
 * recent Awake sets the table.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class localization : MonoBehaviour
{
	private TextAsset mytexts;
	private static string[] myList;

	void Awake()
	{		
		ReloadTexts();
	}

	void ReloadTexts()
	{
		int currentlanguage;
	
		// Without a stored preference, only Spanish (3) and Indonesian (13) are mapped; every
		// other system language uses English (0).
		if (PlayerPrefs.HasKey("currentlanguage") == false)
		{
			switch(Application.systemLanguage)
			{
				case SystemLanguage.Spanish:
					currentlanguage = 3;									
					
				break;
				
				case SystemLanguage.Indonesian:
					currentlanguage = 13;
				break;	
			
				default:
					currentlanguage = 0;
				break;
			}	
		}
		else
		{
			currentlanguage = PlayerPrefs.GetInt("currentlanguage");
		}	

	
		switch (currentlanguage)
		{
			case 0:

					mytexts = Resources.Load("Oblatra_menu/strings_en", typeof(TextAsset)) as TextAsset;
				
			break;
			
			case 1:
						mytexts = Resources.Load("Oblatra_menu/strings_fr", typeof(TextAsset)) as TextAsset;			
			break;

			case 2:

					mytexts = Resources.Load("Oblatra_menu/strings_de", typeof(TextAsset)) as TextAsset;
				
			break;
			
			case 3:
			
				// Spanish picks a Colombian or Venezuelan variant from the stored country code and
				// falls back to the general Spanish file otherwise.
				switch (PlayerPrefs.GetString("countrycode"))
				{
				
				case "CO":
				
				mytexts = Resources.Load("Oblatra_menu/strings_es_co", typeof(TextAsset)) as TextAsset;
				
				break;
				
				case "VE":
				mytexts = Resources.Load("Oblatra_menu/strings_es_ve", typeof(TextAsset)) as TextAsset;
				break;
				
				default:
				mytexts = Resources.Load("Oblatra_menu/strings_es", typeof(TextAsset)) as TextAsset;
				break;
				
				}


			
			break;
			
			case 4:
						mytexts = Resources.Load("Oblatra_menu/strings_it", typeof(TextAsset)) as TextAsset;			
			break;
			
			case 5:
						mytexts = Resources.Load("Oblatra_menu/strings_nl", typeof(TextAsset)) as TextAsset;			
			break;
			
			case 6:
						mytexts = Resources.Load("Oblatra_menu/strings_pt", typeof(TextAsset)) as TextAsset;			
			break;
			
			case 7:
						mytexts = Resources.Load("Oblatra_menu/strings_tr", typeof(TextAsset)) as TextAsset;			
			break;
			
			case 8:
						mytexts = Resources.Load("Oblatra_menu/strings_ja", typeof(TextAsset)) as TextAsset;			
			break;
			
			case 9:
						mytexts = Resources.Load("Oblatra_menu/strings_ko", typeof(TextAsset)) as TextAsset;			
			break;
			
			case 10:
						mytexts = Resources.Load("Oblatra_menu/strings_ru", typeof(TextAsset)) as TextAsset;			
			break;
			
			case 11:
						mytexts = Resources.Load("Oblatra_menu/strings_sv", typeof(TextAsset)) as TextAsset;			
			break;
			
			case 12:
						mytexts = Resources.Load("Oblatra_menu/strings_zh", typeof(TextAsset)) as TextAsset;			
			break;
			
			case 13:
						mytexts = Resources.Load("Oblatra_menu/strings_id", typeof(TextAsset)) as TextAsset;			
			break;
			
			case 14:
						mytexts = Resources.Load("Oblatra_menu/strings_th", typeof(TextAsset)) as TextAsset;			
			break;
			
	

						// Any index outside 0 to 14 falls back to English.
						default:
							
					mytexts = Resources.Load("Oblatra_menu/strings_en", typeof(TextAsset)) as TextAsset;
				
			break;

		}

		
		
		// Splits on each CR or LF separately, so CRLF files yield empty entries between lines;
		// these match no key.
		myList = Regex.Split(mytexts.text, "[\\r\\n]");

		int i = myList.Length;
		while (i>0)
		{
		i--;
		// Turns literal backslash-n sequences in the text file into real line breaks.
		myList[i] = myList[i].Replace("\\n","\n");
		}		
	}


	public static string GetTextWithKey(string key)
	{
		int i = myList.Length;
		while (i>0)
		{
		i--;
			// Searching from the end means a key that appears twice resolves to its later line.
			// The "=" suffix keeps "A" from matching "AB=".
			if (myList[i].StartsWith(key + "="))
			{
						int pos = myList[i].IndexOf('=');
				// The value is everything after the first '=', so "T=a=b" returns "a=b".
				return myList[i].Substring(pos+1);			
			}
		}		
		// A missing key yields this visible message instead of throwing.
		return ("Error In Languagefile : "+key);
	}
}
