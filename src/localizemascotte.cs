using UnityEngine;
using System.Collections.Generic;

public class localizemascotte : MonoBehaviour
{
	private static Dictionary<string,int> cq;
	private static Dictionary<string,int> cr;

	void Awake()
	{
		tk2dSprite mysprit = gameObject.GetComponent<tk2dSprite>();

		SystemLanguage mylanguage;

		if (gameObject.name == "title")
		{
			mylanguage = Application.systemLanguage;
			switch (mylanguage)
			{
				case SystemLanguage.Spanish:
					mysprit.SetSprite(mysprit.GetSpriteIdByName("makeamatch_title_ES"));
					break;
			
				default:
					mysprit.SetSprite(mysprit.GetSpriteIdByName("makeamatch_title"));
				break;
			}
		}
		
		if (gameObject.name == "sunny_laby")
		{
			mylanguage = Application.systemLanguage;
				mysprit.SetSprite(mysprit.GetSpriteIdByName("sunny_mrskylab"));
		}
		if (gameObject.name == "sunny")
		{
			mylanguage = Application.systemLanguage;
				mysprit.SetSprite(mysprit.GetSpriteIdByName("sunny"));
		}
		
		if (gameObject.name == "stimulearntitle")
		{
			mylanguage = Application.systemLanguage;
			switch (mylanguage)
			{
				case SystemLanguage.Spanish:
				
					switch (PlayerPrefs.GetString("countrycode"))
					{

								case "CO":
									mysprit.SetSprite(mysprit.GetSpriteIdByName("logo_ixtavik"));
								break;
								
								case "VE":
									mysprit.SetSprite(mysprit.GetSpriteIdByName("logo_norvodex"));
								break;
								
								default:
									mysprit.SetSprite(mysprit.GetSpriteIdByName("logo_oblatra_es"));
								break;
					}
				
				break;
				
				default:
							switch (PlayerPrefs.GetString("countrycode"))
							{
									case "PH":
										mysprit.SetSprite(mysprit.GetSpriteIdByName("logo_3plus"));
									break;									
									
									case "ZA":
										mysprit.SetSprite(mysprit.GetSpriteIdByName("logo_3plus"));
									break;
			

									default:
										mysprit.SetSprite(mysprit.GetSpriteIdByName("logo_coeurvide"));
									break;
							}
						
				break;
			}
		}
	}		
}
