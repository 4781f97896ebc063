/*
 * Places the on-screen pad for portrait or landscape and lets the player move and resize its
 * parts, keeping the layout in My.GameData's save data. setOrientation shows one of two roots and
 * sets the CanvasScaler match. Update then applies that orientation's saved layout once and, 0.2
 * seconds later, rebuilds its default layout. The settings button toggles an edit mode that adds
 * one VirtualPadCtr.Ctr handle per part; leaving that mode copies the part transforms back and
 * saves them. Parts, saved entries and handles are matched by array index throughout.
 */
using UnityEngine;
using UnityEngine.UI;
using My;

public class VirtualPadPositioning : MonoBehaviour {
    My.GameData gd;
    public enum Orientation{
		PORTRAIT,
		LANDSCAPE
	}
	public enum Parts{
		SCREEN,
		CROSS,
		PAD,
		SOFT,
		SOUND
	}
	public static int PARTS_NUM_MAX=5;
	/// <summary>
	/// Orientation used when running in the Unity editor, where no device orientation is read.
	/// </summary>
	public Orientation debug_mode;
	public GameObject portrait_ob;
	public GameObject landscape_ob;
	public GameObject[] p_parts;
	public GameObject[] l_parts;
	public CanvasScaler canvasScaler;
	public GameObject ob_setting;
	public VirtualPadCtr.Ctr ctr_base;
	public PartsData [] portrait=new PartsData[PARTS_NUM_MAX];
	public PartsData [] landscape=new PartsData[PARTS_NUM_MAX];

	bool firstSettingOK;
	Orientation old_oriantation;
	bool first_portrait=false;
	bool first_landscape=false;
	float makeDefaultData_c=0;
	System.Collections.Generic.List<GameObject> list_ob_ctr=new System.Collections.Generic.List<GameObject>();

	void Start () {
        gd = GameObject.Find("GameData").GetComponent<My.GameData>();
        portrait = gd.sd.portrait;
		landscape= gd.sd.landscape;
		setOrientation(getOrientation());
	}
	
	void Update () {
		/*
		 * This procedure is not good place
		 * but this routine doesn't work in Start()
		 * so it is here.
		 * 
		 */
		if(!firstSettingOK){
			// setOrientation clears firstSettingOK while the matching first_ flag is false, so the
			// layout of a newly shown orientation is applied here on a later frame.
			firstSettingOK=true;
			savedataToSetting(false);
		}


		// Orientation is polled only while autorotation to landscape-left is enabled; otherwise
		// the orientation chosen in Start stays.
		if(Screen.autorotateToLandscapeLeft){
			checkOrientation();
		}
		// Countdown started by setOrientation. At 60 frames per second, the 0.2 seconds run out
		// after about 12 frames and the defaults are rebuilt once.
		if(makeDefaultData_c>0){
			makeDefaultData_c-=Time.deltaTime;
			if(makeDefaultData_c<=0){
				makeDefaultData();
			}
		}
	}
	/// <summary>
	/// On phones the device orientation decides. When the device reports face up, face down or
	/// unknown, the window shape decides, so 1080 by 1920 gives portrait. Players on other
	/// platforms always get landscape.
	/// </summary>
	Orientation getOrientation(){
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor){
			//if Debugging in the Editor
			return debug_mode;
		}else if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			//if on the Smart Phone
		}else{
			//if on the Tablet
			return Orientation.LANDSCAPE;
		}
		switch(Input.deviceOrientation){
		case DeviceOrientation.LandscapeLeft:
		case DeviceOrientation.LandscapeRight:
			return Orientation.LANDSCAPE;
		case DeviceOrientation.PortraitUpsideDown:
		case DeviceOrientation.Portrait:
			return Orientation.PORTRAIT;
		}
		//judged by window size
		if(Screen.width>Screen.height){
			return Orientation.LANDSCAPE;
		}
		return Orientation.PORTRAIT;
	}
	void checkOrientation(){
		// Face up, face down and unknown readings are ignored, so the current layout stays.
		switch(Input.deviceOrientation){
		case DeviceOrientation.LandscapeLeft:
		case DeviceOrientation.LandscapeRight:
			if(old_oriantation!=Orientation.LANDSCAPE){
				old_oriantation=Orientation.LANDSCAPE;
				setOrientation(old_oriantation);
			}
			break;
		case DeviceOrientation.PortraitUpsideDown:
		case DeviceOrientation.Portrait:
			if(old_oriantation!=Orientation.PORTRAIT){
				old_oriantation=Orientation.PORTRAIT;
				setOrientation(old_oriantation);
			}
			break;
		}
	}
	void setOrientation(Orientation o){
		switch(o){
		case Orientation.PORTRAIT:
			portrait_ob.SetActive(true);
			landscape_ob.SetActive(false);
			// Portrait scaling follows screen width; landscape sets 1 so scaling follows height.
			canvasScaler.matchWidthOrHeight=0.0f;
			if(!first_portrait){
				firstSettingOK=false;
			}
			first_portrait=true;
			break;
		case Orientation.LANDSCAPE:
			portrait_ob.SetActive(false);
			landscape_ob.SetActive(true);
			canvasScaler.matchWidthOrHeight=1.0f;
			if(!first_landscape){
				firstSettingOK=false;
			}
			first_landscape=true;
			break;
		}
		makeDefaultData_c=0.2f;
	}
	public void buttonSetting(){
		My.GameData.seOK();
		if(ob_setting.activeSelf){
			endSetting();
		}else{
			startSetting();
		}
	}
	public void buttonReset(){
		My.GameData.seOK();
		savedataToSetting(true);
	}
	void startSetting(){
		// Handles are added in part order, and savedataToSetting relies on this when it moves
		// list_ob_ctr[i] together with part i.
		GameObject[] g=getActiveParts();
		foreach(GameObject ob in g){
			GameObject entry=(GameObject)Instantiate(ctr_base.gameObject);
			entry.transform.SetParent(ctr_base.gameObject.transform.parent);
			entry.transform.localScale=Vector3.one;
			entry.transform.position=ob.transform.position;
			VirtualPadCtr.Ctr ctr=entry.GetComponent<VirtualPadCtr.Ctr>();
			ctr.init(ob);
			entry.SetActive(true);
			list_ob_ctr.Add(entry);
		}
		ob_setting.SetActive(true);
	}
	/*
	 * In my experience,GetCompnent<RectTransform>() is problemlematic in the areas ouside of Start.
	 * So I do not transfer from GameObject to PartsData outside of Start.
	 */
	void endSetting(){
		for(int i=0;i<list_ob_ctr.Count;i++){
			Destroy(list_ob_ctr[i]);
		}
		list_ob_ctr.Clear();
		ob_setting.SetActive(false);
		// Writes the player's layout, not the defaults, before gd.save persists it.
		settingToSavedata(false);
        gd.save();
    }
	void settingToSavedata(bool mode_default){
		GameObject[] g=getActiveParts();
		PartsData[] p;
		if(!mode_default){
			if(portrait_ob.activeSelf){
				p=gd.sd.portrait;
			}else{
				p=gd.sd.landscape;
			}
		}else{
			if(portrait_ob.activeSelf){
				p=gd.sd.portrait_default;
			}else{
				p=gd.sd.landscape_default;
			}
		}
		// Missing entries are created; g must hold at least as many parts as p has entries.
		for(int i=0;i<p.Length;i++){
			if(p[i]==null){
				p[i]=new PartsData();
			}
			p[i].setData(g[i]);
		}
	}
	void savedataToSetting(bool mode_default){
		GameObject[] g=getActiveParts();
		PartsData[] p;
		if(!mode_default){
			if(portrait_ob.activeSelf){
				p=gd.sd.portrait;
			}else{
				p=gd.sd.landscape;
			}
		}else{
			makeDefaultData();
			if(portrait_ob.activeSelf){
				p=gd.sd.portrait_default;
			}else{
				p=gd.sd.landscape_default;
			}
		}
		for(int i=0;i<p.Length;i++){
			// A missing entry leaves that part where the scene placed it.
			if(p[i]==null){
				continue;
			}
			RectTransform r=g[i].GetComponent<RectTransform>();
			r.anchoredPosition3D=p[i].getPos();
			g[i].transform.localScale=p[i].getScale();
			if(mode_default){
				// In reset mode each handle is moved onto its part, so the edit view matches the
				// restored layout.
				list_ob_ctr[i].transform.position=g[i].transform.position;
			}
		}
	}
	GameObject[] getActiveParts(){
		if(portrait_ob.activeSelf){
			return p_parts;
		}else{
			return l_parts;
		}
	}
	/// <summary>
	/// Replaces every default entry for the active orientation only, using fixed canvas-unit tables
	/// in which index i belongs to part i.
	/// </summary>
	void makeDefaultData(){

		Vector3[] p_pos=new Vector3[]{
			new Vector3(0,41,0),
			new Vector3(-160,-289,0),
			new Vector3(104,-189,0),
			new Vector3(0,293,0),
			new Vector3(254,281,0)
		};
		Vector3[] p_scale=new Vector3[]{
			new Vector3(1.53f,1.53f,0),
			new Vector3(1,1,0),
			new Vector3(3.211f,3.211f,0),
			new Vector3(1.486f,1.486f,0),
			new Vector3(1.326f,1.326f,0)
		};
		Vector3[] l_pos=new Vector3[]{
			new Vector3(0,-83,0),
			new Vector3(-408,-178,0),
			new Vector3(358,-157,0),
			new Vector3(0,231,0),
			new Vector3(314,203,0)
		};
		Vector3[] l_scale=new Vector3[]{
			new Vector3(1.957f,1.957f,0),
			new Vector3(1.284f,1.284f,0),
			new Vector3(3.211f,3.211f,0),
			new Vector3(1.778f,1.778f,0),
			new Vector3(1.7f,1.7f,0)
		};
		Vector3[] pos,scale;
		GameObject[] g=getActiveParts();
		PartsData[] p;
		if(portrait_ob.activeSelf){
			p=gd.sd.portrait_default;
			pos=p_pos;
			scale=p_scale;
		}else{
			p=gd.sd.landscape_default;
			pos=l_pos;
			scale=l_scale;
		}
		for(int i=0;i<p.Length;i++){
			p[i]=new PartsData();
			p[i].setData(pos[i],scale[i]);
		}
	}




	//Inner class.PartsData
	public class PartsData {
		/// <summary>
		/// Only x and y are kept; z is always stored as 0.
		/// </summary>
		public float[] pos;
		public float[] scale;
		public PartsData(){
		}
		public void setData(Vector3 pos,Vector3 scale){
			this.pos=setData(pos);
			this.scale=setData(scale);
		}
		public void setData(GameObject ob){
			pos=setData(ob.GetComponent<RectTransform>().anchoredPosition3D);
			scale=setData(ob.transform.localScale);
		}
		/// <summary>
		/// Example: (104, -189, 5) is stored as [104, -189, 0], and getData reads back only the
		/// first two slots.
		/// </summary>
		float[] setData(Vector3 v){
			return new float[3]{v.x,v.y,0};
		}
		public Vector3 getPos(){
			return getData(pos);
		}
		public Vector3 getScale(){
			return getData(scale);
		}
		Vector3 getData(float[] f){
			return new Vector3(f[0],f[1],0);
		}
	}

}
