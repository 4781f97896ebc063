/*
 * nextInt returns a random int from 0 up to, but not including, int.MaxValue.
 */
using UnityEngine;

public class Random{
	public Random(){
	}
	public int nextInt(){
		return UnityEngine.Random.Range(0,int.MaxValue);
	}
}
