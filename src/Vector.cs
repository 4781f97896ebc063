/*
 * Index-based list of untyped objects backed by List<object>. elementAt, setElementAt and
 * removeElementAt throw for any index outside 0 to size() - 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vector {
	List<object> list=new List<object>();

	public Vector(){
	}
	public void addElement(object o){
		list.Add(o);
	}
	public object elementAt(int index){
		return list[index];
	}
	public void setElementAt(object o,int index){
		list[index]=o;
	}
	public int size(){
		return list.Count;
	}
	public void removeElementAt(int index){
		list.RemoveAt(index);
	}
	public void removeAllElements(){
		list.Clear();
	}

}
