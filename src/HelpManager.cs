/*
 * Shows a five-page how-to-play sequence, each page an image pair with localized text, and moves
 * on one page per tap. Start loads page one and shows the banner, and Update turns touches into
 * page turns. After the last page, control returns to whatever scene number the caller stored in
 * mPreviousSceneNumber before loading this scene.
 */
using UnityEngine;

public class HelpManager : MonoBehaviour {
	
	/// <summary>
	/// Must be set before this scene loads, because back() loads it; LevelItemClick sets it to the
	/// game scene.
	/// </summary>
	public static int mPreviousSceneNumber;
	
	private int currentPage;
	private int maxPage = 5;
	
	private UITexture upTexture;
	private UILocalize upLabel;
	private UITexture lowerTexture;
	private UILocalize lowerLabel;
	
	private bool pageLock;
	
	
	// Use this for initialization
	void Start () {
		upTexture = GameObject.Find("upTexture").GetComponent<UITexture>();
		upLabel = GameObject.Find("upLabel").GetComponent<UILocalize>();
		lowerTexture = GameObject.Find("lowerTexture").GetComponent<UITexture>();
		lowerLabel = GameObject.Find("lowerLabel").GetComponent<UILocalize>();

		pageLock = true;
		
		currentPage = 1;
		displayInstruction();
		Helper.ShowBannerAds();
	}
	
	// Update is called once per frame
	void Update () {
		// A page advances only after a one-finger touch followed by every finger lifting;
		// displayInstruction re-locks, so holding a finger down cannot flip several pages.
		if(Input.touchCount == 1 && pageLock)
			{pageLock = false;}
		if(!pageLock && Input.touchCount == 0)
			{nextPage();}
	}
	
	private void nextPage(){
		print("nextPage");
		currentPage++;
		// Going past page 5 leaves the scene instead of showing a page; with mPreviousSceneNumber
		// never set, its default of 0 loads the first scene in the build.
		if(currentPage > maxPage){
			back();
		} else {
			displayInstruction();
		}
	}
	
	private void displayInstruction(){
		switch(currentPage)
		{
		case 1:
			upTexture.mainTexture = (Texture2D) Resources.Load("drawable/figure_cube");
			lowerTexture.mainTexture = (Texture2D) Resources.Load("drawable/figure_activecube");
			
			upLabel.key = "RCD";
			lowerLabel.key = "SCD";
			break;
		case 2:
			upTexture.mainTexture = (Texture2D) Resources.Load("drawable/figure_destination");
			lowerTexture.mainTexture = (Texture2D) Resources.Load("drawable/figure_transport");
			
			upLabel.key = "FDD";
			lowerLabel.key = "FTAD";
			break;
		case 3:
			upTexture.mainTexture = (Texture2D) Resources.Load("drawable/figure_weak");
			lowerTexture.mainTexture = (Texture2D) Resources.Load("drawable/figure_cracked");
			
			upLabel.key = "FD";
			lowerLabel.key = "FCD";
			break;
		case 4:
			upTexture.mainTexture = (Texture2D) Resources.Load("drawable/figure_trigger");
			lowerTexture.mainTexture = (Texture2D) Resources.Load("drawable/figure_triggerx");
			
			upLabel.key = "FTGD";
			lowerLabel.key = "FXTGD";
			break;
		case 5:
			upTexture.mainTexture = (Texture2D) Resources.Load("drawable/figure_move");
			// Page 5 has a single picture, so the lower texture and label are deactivated; they
			// stay hidden because the next tap leaves the scene.
			lowerTexture.gameObject.SetActive(false);
			
			upLabel.key = "FMD";
			lowerLabel.gameObject.SetActive(false);
			break;
		}
		upLabel.Localize();
		lowerLabel.Localize();
		
		highlightDot();
		pageLock = true;
	}
	
	public void back(){
		Application.LoadLevel(mPreviousSceneNumber);
	}
	
	public void highlightDot(){
		for(int i = 1; i <= maxPage; i++){
			// The page dots are scene objects named "1" to "5"; the current one turns white and
			// the others gray.
			UILabel currentCircle = GameObject.Find(i.ToString()).GetComponent<UILabel>();
			if(currentPage == i){
				currentCircle.color = Color.white;
			} else {
				currentCircle.color = Color.gray;
			}
		}
	}
	

}
