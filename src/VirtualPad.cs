/*
 * Forwards on-screen pad buttons as keypad events and updates the soft-key labels. Labels
 * requested through the static setSoftKey are stored and then applied by the next Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualPad : MonoBehaviour {
	public enum SoftKey{
		KEY1,
		KEY2
	};

	public Text[] text_soft;
	int oldkey=-1;

	static bool soft_change=false;
	static bool [] soft_change_key=new bool[2];
	static string[] soft_change_name=new string[]{"",""};

	public VirtualPad(){
	}

	void Start () {
	}
	
	void Update () {
		setSoftKeyLoop();
	}
	public void vpadButtonDown(int displaykey){
		commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN,displaykey);
		oldkey=displaykey;
	}
	public void vpadButtonUp(int displaykey){
		commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP,displaykey);
		oldkey=displaykey;
	}
	/*
	 * For DialPad,PushPad,CrossPad
	 */
	public void vpadButtonEnter(int displaykey){
		// On phones only, sliding onto a key sends DOWN for it. If it is the key last pressed,
		// released or entered, nothing is sent, so resting on one key never repeats.
		if(!MyWork.isPhone()){
			return;
		}
		if(oldkey==displaykey){
			return;
		}
		commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN,displaykey);
		oldkey=displaykey;
	}

	public static void setSoftKey(string name,SoftKey key){
		int i=(int)key;
		soft_change_name[i]=name;
		soft_change_key[i]=true;
		soft_change=true;
	}
	void setSoftKeyLoop(){
		if(!soft_change){
			return;
		}
		soft_change=false;
		// Each name goes to two labels, indexes 0 and 2 for KEY1 and 1 and 3 for KEY2, so
		// text_soft needs four entries.
		if(soft_change_key[0]){
			text_soft[0].text=soft_change_name[0];
			text_soft[2].text=soft_change_name[0];
		}
		if(soft_change_key[1]){
			text_soft[1].text=soft_change_name[1];
			text_soft[3].text=soft_change_name[1];
		}
	}
}
