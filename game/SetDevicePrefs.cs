/*
 * Stores an aspect-ratio string under the PlayerPrefs key "DeviceAspect", which SetMaster reads at
 * Start, chosen from deviceModel when SetDevicePref is called; Start does nothing.
 */
using UnityEngine;

[System.Serializable]
public class SetDevicePrefs : MonoBehaviour{

		public	string	deviceModel;

		public	virtual void Start (){
			
		}

		public	virtual void SetDevicePref (){
			const string iphone3 = "iPhone2,1";	//480x360
			const string ipad1 = "iPad2,1";		//1024x768
			const string iphone5 = "iPhone5,1";
			
			// Any unmatched or empty deviceModel falls to the default and gets "4:3", the same as
			// the ipad1 case.
			switch(deviceModel){
				case iphone3:	PlayerPrefs.SetString("DeviceAspect", "3:2"); break;
				case ipad1: 	PlayerPrefs.SetString("DeviceAspect", "4:3"); break;
				case iphone5: 	PlayerPrefs.SetString("DeviceAspect", "16:9"); break;
				default:		PlayerPrefs.SetString("DeviceAspect", "4:3"); break;
			}//end of switch
		}//end of SetDevicePref
}
