/*
 * Polls the keyboard and the gamepad and turns raw Unity input into keypad down and up events for
 * commonCanvas.processEvent. InputKey owns one GamePad and one Keyboard translator; loop runs the
 * gamepad first unless it is switched off, then the keyboard, then a periodic clearing of UI
 * selection. Two static flags are shared by every instance and can be set from anywhere: one turns
 * off the gamepad, the other turns off all polling. loop must be called once per frame, since the
 * down and up checks rely on Unity's per-frame key state and on Time.deltaTime.
 */
using UnityEngine;

public class InputKey{
	My.GameData gd;
	GamePad gamepad;
	Keyboard keyboard;

	/// <summary>
	/// These are static so other code can toggle input without holding the instance; in loop,
	/// all_off takes priority over gamepad_on.
	/// </summary>
	static bool gamepad_on=true;
	static bool all_off=false;

	public InputKey(){
		// Needs a scene object named "GameData" that carries My.GameData, because the gamepad
		// reads its key bindings from that object's save data.
		gd=GameObject.Find("GameData").GetComponent<My.GameData>();
		gamepad=new GamePad(gd);
		keyboard=new Keyboard();
	}
	public void loop(){
		if(all_off){
			return;
		}
		if(gamepad_on	){
			gamepad.loop();
		}
		keyboard.loop();
		focussupport();
	}
	public static void allOff(bool b){
		all_off=b;
	}
	public static void onGamePad(bool b){
		gamepad_on=b;
	}
	/// <summary>
	/// Seconds of frame time gathered since the last selection clear.
	/// </summary>
	float focussupport_time=0;
	/// <summary>
	/// Every 5 seconds this clears the EventSystem's selected UI object, so a control selected
	/// earlier by a tap does not stay focused while keys become keypad events. Example: at 60
	/// frames per second, about 300 calls pass between clears.
	/// </summary>
	void focussupport(){
		focussupport_time=focussupport_time+Time.deltaTime;
		if(focussupport_time<5){
			return;
		}
		focussupport_time=0;
		if(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject!=null){
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
		}
	}

	///////////////////
	/// GamePad
	///////////////////
	class GamePad{
		My.GameData gd;
		/// <summary>
		/// True while one axis direction is latched as pressed; cross_dir holds that key, or -1
		/// when none is latched.
		/// </summary>
		bool cross_down;
		int cross_dir=-1;
		int[] buttonTable=new int[]{
			Display.KEY_SELECT,			// a
			Display.KEY_1,				// b
			Display.KEY_3,				// c
			Display.KEY_7,				// d
			Display.KEY_9,				// e
			Display.KEY_SOFT1,			// R1
			Display.KEY_SOFT2,			//	R2
			Display.KEY_ASTERISK,			//	L1
		};
        KeyCode[] button_keycode=new KeyCode[]{
			KeyCode.Joystick1Button0,	// a
			KeyCode.Joystick1Button1,	// b
			KeyCode.Joystick1Button2,	// c
			KeyCode.Joystick1Button3,	// d
			KeyCode.Joystick1Button4,	// e
		};
		public GamePad(My.GameData gd){
			this.gd=gd;
			// Replaces the default bindings with the saved ones. button pairs them with
			// buttonTable by index, so the saved array must hold at least as many entries as
			// buttonTable's eight.
			button_keycode=gd.sd.gamepad_keys;
		}
		public void loop(){
			cross();
			button();
		}
		/// <summary>
		/// Latches one direction at a time, and horizontal is tested before vertical, so a diagonal
		/// reports only left or right. Example: Horizontal at -0.4 sends DOWN for KEY_LEFT and
		/// latches it. Later frames send nothing while the axis stays nonzero, and UP is sent and
		/// the latch cleared only when Horizontal reads exactly 0.
		/// </summary>
		void cross(){
			if (!cross_down && Input.GetAxis ("Horizontal") < 0) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN,Display.KEY_LEFT);
				cross_down=true;
				cross_dir=Display.KEY_LEFT;
			}else if (!cross_down && Input.GetAxis ("Horizontal") > 0) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN,Display.KEY_RIGHT);
				cross_down=true;
				cross_dir=Display.KEY_RIGHT;
			}else if (!cross_down && Input.GetAxis ("Vertical") < 0) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN,Display.KEY_DOWN);
				cross_down=true;
				cross_dir=Display.KEY_DOWN;
			}else if (!cross_down && Input.GetAxis ("Vertical") > 0) {
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN,Display.KEY_UP);
				cross_down=true;
				cross_dir=Display.KEY_UP;
			}else if(cross_down){
				if(Input.GetAxis ("Horizontal") == 0){
					if(cross_dir==Display.KEY_LEFT){
						commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP,Display.KEY_LEFT);
						cross_dir=-1;
						cross_down=false;
					}else if(cross_dir==Display.KEY_RIGHT){
						commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP,Display.KEY_RIGHT);
						cross_dir=-1;
						cross_down=false;
					}
				}
				if(Input.GetAxis ("Vertical") == 0){
					if(cross_dir==Display.KEY_UP){
						commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP,Display.KEY_UP);
						cross_dir=-1;
						cross_down=false;
					}else if(cross_dir==Display.KEY_DOWN){
						commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP,Display.KEY_DOWN);
						cross_dir=-1;
						cross_down=false;
					}
				}
			}
		}
		void button(){
			for(int i=0;i<buttonTable.Length;i++){
				if(Input.GetKeyDown(button_keycode[i])){
					commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN,buttonTable[i]);
				}else if(Input.GetKeyUp(button_keycode[i])){
					commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP,buttonTable[i]);
				}
			}
		}
	}

	///////////////////
	/// Keyboard
	///////////////////
	class Keyboard{
		/// <summary>
		/// Slot 0 is the select key; slots 1 to 4 are fed by the keys 1, 3, 7 and 9 in button.
		/// </summary>
		int[] buttonTable=new int[]{
			Display.KEY_SELECT,
			Display.KEY_1,
			Display.KEY_3,
			Display.KEY_7,
			Display.KEY_9
		};
        KeyCode[] button_keycode=new KeyCode[]{
			KeyCode.Space,
			KeyCode.Joystick1Button1,	// b
			KeyCode.Joystick1Button2,	// c
			KeyCode.Joystick1Button3	// d
		};
		public Keyboard(){
		}
		public void loop(){
			cross();
			button();
		}
		/// <summary>
		/// Sends at most one arrow event per frame. Presses are tested before releases, each in the
		/// order down, up, left, right, and only the first match in that chain is sent.
		/// </summary>
		void cross(){
			if(Input.GetKeyDown(KeyCode.DownArrow)){
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN,Display.KEY_DOWN);
			}else if(Input.GetKeyDown(KeyCode.UpArrow)){
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN,Display.KEY_UP);
			}else if(Input.GetKeyDown(KeyCode.LeftArrow)){
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN,Display.KEY_LEFT);
			}else if(Input.GetKeyDown(KeyCode.RightArrow)){
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_DOWN,Display.KEY_RIGHT);
			}else if(Input.GetKeyUp(KeyCode.DownArrow)){
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP,Display.KEY_DOWN);
			}else if(Input.GetKeyUp(KeyCode.UpArrow)){
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP,Display.KEY_UP);
			}else if(Input.GetKeyUp(KeyCode.LeftArrow)){
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP,Display.KEY_LEFT);
			}else if(Input.GetKeyUp(KeyCode.RightArrow)){
				commonCanvas.processEvent(commonCanvas.EVENT_TYPE_UP,Display.KEY_RIGHT);
			}
		}
        void button ()
        {
			// Several physical keys feed each slot. Space, Z, Return or keypad Enter give slot 0;
			// X, 1 or keypad 1 give slot 1; 3, 7 and 9 on either key row give slots 2 to 4. As in
			// cross, only the first match is sent each frame.
			if (Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Z) || Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter)) {
				commonCanvas.processEvent (commonCanvas.EVENT_TYPE_DOWN, buttonTable [0]);
			} else if (Input.GetKeyUp (KeyCode.Space) || Input.GetKeyUp (KeyCode.Z) || Input.GetKeyUp (KeyCode.Return) || Input.GetKeyUp (KeyCode.KeypadEnter)) {
				commonCanvas.processEvent (commonCanvas.EVENT_TYPE_UP, buttonTable [0]);
			} else if (Input.GetKeyDown (KeyCode.X) || Input.GetKeyDown (KeyCode.Alpha1) || Input.GetKeyDown (KeyCode.Keypad1)) {
				commonCanvas.processEvent (commonCanvas.EVENT_TYPE_DOWN, buttonTable [1]);
			} else if (Input.GetKeyUp (KeyCode.X) || Input.GetKeyUp (KeyCode.Alpha1) || Input.GetKeyUp (KeyCode.Keypad1)) {
				commonCanvas.processEvent (commonCanvas.EVENT_TYPE_UP, buttonTable [1]);
			} else if (Input.GetKeyDown (KeyCode.Alpha3) || Input.GetKeyDown (KeyCode.Keypad3)) {
				commonCanvas.processEvent (commonCanvas.EVENT_TYPE_DOWN, buttonTable [2]);
			} else if (Input.GetKeyUp (KeyCode.Alpha3) || Input.GetKeyUp (KeyCode.Keypad3)) {
				commonCanvas.processEvent (commonCanvas.EVENT_TYPE_UP, buttonTable [2]);
			} else if (Input.GetKeyDown (KeyCode.Alpha7) || Input.GetKeyDown (KeyCode.Keypad7)) {
				commonCanvas.processEvent (commonCanvas.EVENT_TYPE_DOWN, buttonTable [3]);
			} else if (Input.GetKeyUp (KeyCode.Alpha7) || Input.GetKeyUp (KeyCode.Keypad7)) {
				commonCanvas.processEvent (commonCanvas.EVENT_TYPE_UP, buttonTable [3]);
			} else if (Input.GetKeyDown (KeyCode.Alpha9) || Input.GetKeyDown (KeyCode.Keypad9)) {
				commonCanvas.processEvent (commonCanvas.EVENT_TYPE_DOWN, buttonTable [4]);
			} else if (Input.GetKeyUp (KeyCode.Alpha9) || Input.GetKeyUp (KeyCode.Keypad9)) {
				commonCanvas.processEvent (commonCanvas.EVENT_TYPE_UP, buttonTable [4]);
			}
    }
	}

}
