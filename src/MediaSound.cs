/*
 * Holds a sound's file name and nothing else.
 */
using UnityEngine;

public class MediaSound {
	public string filename="";

	public MediaSound(string name){
		filename=name;
	}
}
