/*
 * Public wrappers for native brightness functions. "__Internal" tells Mono the symbols are linked
 * into the app binary itself, so the calls resolve only in iOS builds that include them.
 */
using UnityEngine;
using System.Runtime.InteropServices;


public class iPhoneMyWork  {
	//Importing native function
	//These are for setting the backlight brightness
	[DllImport("__Internal")]
	private static extern void setScreenBrightness(float x);
	[DllImport("__Internal")]
	private static extern void setScreenBrightnessDefault();
	[DllImport("__Internal")]
	private static extern float getScreenBrightness();

	public static void SetScreenBrightness(float x) {
		setScreenBrightness(x);
	}
	public static void SetScreenBrightnessDefault() {
		setScreenBrightnessDefault();
	}
	public static float GetScreenBrightness() {
		return getScreenBrightness();
	}
}
