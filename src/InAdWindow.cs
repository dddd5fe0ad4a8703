/*
 * Full-screen promotional overlay that shows one image from promos, with a close button and a
 * store button. Start lays out the rectangles and disables the component, so nothing is drawn
 * until Show enables it. Show starts an alpha fade driven by Update. Because picIndex is static,
 * each Show after a Close presents the next promo in turn.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class InAdWindow : MonoBehaviour {
	
	/// <summary>
	/// Shared by every instance; advanced on Close and wrapped to zero.
	/// </summary>
	private static int picIndex = 0;
	public string siteURL;
	public string playstoreURL;
	public string amazonURL;
	public string itunesURL;
	public string facebookURL;
	public Texture areaImage;
	public Texture centerImage;
	public Texture background;
	public Texture[] promos;

	public float closeBtnProp;
	public float storeBtnProp;
	public float textPropSize;
	public float heigthProp;
	public string msg;
	
	public GUIStyle textstyle;
	
	public Rect txtProp, centerImgProp;
	protected Rect area, centerImgRct, btnRct, txtRct, bgRct;
	public TouchButton btnStore, btnClose;
	public float transitionSpeed;
	
	public Color bgColor;
	public Color gColor = Color.white;
	private float speed = 1;
	private bool waitingBtn = false;
	public bool isAmazonBuild;
	
	
	private ChooseController.Callback callback;

	
	
	void Start () {
		SetPosition();
		enabled = false;
	}
	
	void SetPosition() {
		bgRct = new Rect(0, 0, Screen.width, Screen.height);
		this.area = new Rect();
		// The area is 85% of screen width, centred; on a 1000x600 screen with heigthProp 0.5 it is
		// 850x425 at (75, 87.5).
		float w = Screen.width * 0.85f;
		this.area.width = w;
		this.area.height = w * heigthProp;
		this.area.x = Screen.width * 0.5f - w * 0.5f;
		this.area.y = Screen.height * 0.5f - this.area.height * 0.5f;
		
		this.centerImgRct = RectUtility.PropToRect(this.centerImgProp, this.area);
		// The proportional rect is shifted by the area origin into screen coordinates.
		this.centerImgRct.x += this.area.x;
		this.centerImgRct.y += this.area.y;
	
        // closeBtnProp is a percentage of screen width: 8 gives 80 pixels on a 1000-pixel screen.
        float cbtWidth = this.closeBtnProp * 0.01f * Screen.width;
        
        Rect r = new Rect();
        r.height = r.width = cbtWidth;
        float margin = 0.02f * this.area.height; 
        // The button sits at the area's top-right corner, inset by 2% of area height, and
        // overhangs the right edge by half its width and the top edge by a fifth of its width.
        r.x = this.area.x + this.area.width - margin - r.width * 0.5f;
        r.y = this.area.y  - r.width * 0.2f;
        this.btnClose.SetRectAndArea(r);
        this.btnClose.onExit = Close;
        
        this.btnStore.SetRectAndArea(centerImgRct);
        this.btnStore.onExit = OpenStoreURL; 
        
		// Font size scales with screen height.
		int fs = (int)(this.textPropSize * Screen.height);
		this.textstyle.fontSize = fs;
	}
	
	
	public void Show(ChooseController.Callback callback) {
		this.callback = callback;
		this.centerImage = this.promos[picIndex];
		enabled = true;
		this.speed = this.transitionSpeed;
		this.gColor.a = 0;
		this.btnStore.texture = this.btnStore.onNormal = this.btnStore.onPressed = this.centerImage;
		
		// The buttons ignore presses for the first 0.45 seconds.
		this.waitingBtn = true;
		StartCoroutine("WaitingBtn");
	}
	
	IEnumerator WaitingBtn() {
		yield return new WaitForSeconds(0.45f);
		this.waitingBtn = false;
	}
	
	void Close() {
		if (waitingBtn) return;
		enabled = false;

		if (callback!=null) callback();
		// The next Show uses the next promo, wrapping at the end of the array.
		picIndex++;
		if (picIndex >= promos.Length)
			picIndex = 0;
		
        this.speed = -this.transitionSpeed;
        gColor.a = 1;
    }
	
	void Update () {
		// The fade stops once alpha leaves the 0..1 range.
		if (gColor.a>1 || gColor.a < 0) return;
		gColor.a += speed * Time.deltaTime;
	}
	
	void OpenStoreURL() {
		if (this.waitingBtn) return;
		string sURL = siteURL;
		
		if (this.isAmazonBuild) {
			sURL = amazonURL;
		}else {
			sURL = playstoreURL;
		}
		
		Application.OpenURL(sURL);
	}
	
	
	
	
	void OnGUI() {
		// A lower GUI depth draws on top of other OnGUI calls.
		GUI.depth = -100;
		GUI.color = this.bgColor;
		GUI.DrawTexture(bgRct, this.background);
        GUI.color = gColor;
        GUI.DrawTexture(this.area, this.areaImage);
        this.btnClose.CheckAndDrawOnGUI();
        this.btnStore.CheckAndDrawOnGUI();
        // The close texture is drawn after the store button so it appears above it.
        GUI.DrawTexture(btnClose.rect, this.btnClose.texture);
        // Restoring white keeps the tint off later GUI drawing.
        GUI.color = Color.white;
   }
}
