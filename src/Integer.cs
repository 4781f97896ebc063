/*
 * Wraps an int; parseInt uses int.Parse, which throws on malformed text.
 */
using UnityEngine;

public class Integer{
	int x;

	public Integer(int id){
		x=id;
	}
	public static int parseInt(string s){
		return int.Parse(s);
	}
	public int intValue(){
		return x;
	}

}
