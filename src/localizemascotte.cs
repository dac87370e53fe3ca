/*
 * On Awake, sets the tk2dSprite frame according to this GameObject's name. The title gets a
 * Spanish variant from the system language, two mascot names get fixed sprites, and
 * stimulearntitle gets a logo chosen by system language and stored country code. Any other name
 * leaves the sprite unchanged.
 */
using UnityEngine;

public class localizemascotte : MonoBehaviour
{

	void Awake()
	{
		tk2dSprite mysprite = gameObject.GetComponent<tk2dSprite>();

		SystemLanguage mylanguage;

		if (gameObject.name == "title")
		{
			mylanguage = Application.systemLanguage;
			switch (mylanguage)
			{
				case SystemLanguage.Spanish:
					mysprite.SetSprite(mysprite.GetSpriteIdByName("makeamatch_title_ES"));
					break;
			
				default:
					mysprite.SetSprite(mysprite.GetSpriteIdByName("makeamatch_title"));
				break;
			}
		}
		
		if (gameObject.name == "sunny_laby")
		{
				mysprite.SetSprite(mysprite.GetSpriteIdByName("sunny_mrskylab"));
		}
		if (gameObject.name == "sunny")
		{
				mysprite.SetSprite(mysprite.GetSpriteIdByName("sunny"));
		}
		
		if (gameObject.name == "stimulearntitle")
		{
			mylanguage = Application.systemLanguage;
			switch (mylanguage)
			{
				case SystemLanguage.Spanish:
				
					// Spanish devices choose between two country-specific logos and a general
					// Spanish logo.
					switch (PlayerPrefs.GetString("countrycode"))
					{

								case "CO":
									mysprite.SetSprite(mysprite.GetSpriteIdByName("logo_ixtavik"));
								break;
								
								case "VE":
									mysprite.SetSprite(mysprite.GetSpriteIdByName("logo_norvodex"));
								break;
								
								default:
									mysprite.SetSprite(mysprite.GetSpriteIdByName("logo_oblatra_es"));
								break;
					}
				
				break;
				
				default:
							// For non-Spanish languages, PH and ZA share one logo and any other
							// code gets the default logo.
							switch (PlayerPrefs.GetString("countrycode"))
							{
									case "PH":
										mysprite.SetSprite(mysprite.GetSpriteIdByName("logo_3plus"));
									break;									
									
									case "ZA":
										mysprite.SetSprite(mysprite.GetSpriteIdByName("logo_3plus"));
									break;
			

									default:
										mysprite.SetSprite(mysprite.GetSpriteIdByName("logo_coeurvide"));
									break;
							}
						
				break;
			}
		}
	}		
}
