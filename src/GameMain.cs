/*
 * The start: the one scene object that runs the game. Start builds the canvas (graphics, sound,
 * game data, the volume indicator), runs its exe, which requests the title, and creates the key
 * input; every Update feeds that frame's keys to the canvas, then runs the current scene once.
 * The scenes draw into screen, the 240x240 texture that the host shows.
 */
using UnityEngine;

public class GameMain : MonoBehaviour {
	public static Texture2D screen=new Texture2D(240,240);
	public tempQVGA3_Canvas canvas;
	public InputKey input;

	void Start(){
		canvas=new tempQVGA3_Canvas();
		canvas.exe();
		input=new InputKey();
	}
	void Update(){
		input.loop();
		canvas.gamesene();
	}
}
