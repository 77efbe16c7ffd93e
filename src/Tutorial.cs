/*
 * Pages through a seven-page tutorial by swipes. A release more than 20 pixels left of the press
 * goes forward, one more than 20 pixels right goes back, and both wrap between pages 0 and 6. Each
 * change tweens TutorialPages to x = pageNum * -8.15 and shows "n - 7" with TutorialMsg[pageNum].
 * OnEnable returns to page 0.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
	
	[SerializeField] tk2dTextMesh txt_pagenum;
	[SerializeField] tk2dUIItem swipeArea;
	[SerializeField] GameObject	TutorialPages;
	float initXpos;
	[SerializeField]tk2dTextMesh txt_tutorialInfo;
	/// <summary>
	/// Needs at least seven entries, because pageNum ranges from 0 to 6.
	/// </summary>
	[SerializeField]string[] TutorialMsg;
	int pageNum;
	// Use this for initialization
	void Start () {
		txt_tutorialInfo.text= TutorialMsg[pageNum];
		swipeArea.OnDown += ()=> {
			
			initXpos = Input.mousePosition.x;
		};
		swipeArea.OnUp += ()=> {
			
			//swip left
			if(initXpos > Input.mousePosition.x + 20.0f )
			{
				// Going forward from the last page wraps to the first.
				if(pageNum >= 6)
					pageNum = 0;
				else
					++pageNum;
				
				// Example: moving from page 2 to page 3 shows "4 - 7" and tweens to x 3 * -8.15 =
				// -24.45.
				txt_pagenum.text = (pageNum+1) + " - 7";
				
				//scrool right
				iTween.MoveTo(TutorialPages.gameObject, iTween.Hash("x",  pageNum * -8.15,
				                                                    "y" , 0.37f, 
				                                                    "z",  1,
				                                                    
				                                                    "time", 0.1f, 
				                                                    "delay", 0.0f, 
				                                                    "easetype","linear"));
			}
			// swip right
			if(initXpos < Input.mousePosition.x - 20.0f)
			{
				// Going back from the first page wraps to the last.
				if(pageNum <= 0)
					pageNum = 6;
				else
					--pageNum;
				
				txt_pagenum.text = (pageNum+1) + " - 7";
				
				iTween.MoveTo(TutorialPages.gameObject, iTween.Hash("x", pageNum * -8.15, 
				                                                    "y" , 0.37f, 
				                                                    "z", 1,
				                                                    
				                                                    "time", 0.1f, 
				                                                    "delay", 0.0f, 
				                                                    "easetype","linear"));	
			}
			
			txt_tutorialInfo.text= TutorialMsg[pageNum];

			// Cleared after every release, so the next press sets a fresh start point.
			initXpos =0;
		};				
	}
	
	/// <summary>
	/// Re-entering the screen jumps to page 0 with a zero-time tween.
	/// </summary>
	void OnEnable()
	{
		pageNum = 0;
		txt_pagenum.text = (pageNum+1) + " - 7";
		txt_tutorialInfo.text= TutorialMsg[pageNum];
		iTween.MoveTo(TutorialPages.gameObject, iTween.Hash("x",  pageNum * -8.15,
		                                                    "y" , 0.37f, 
		                                                    "z",  1,
		                                                    
		                                                    "time", 0.0f, 
		                                                    "delay", 0.0f, 
		                                                    "easetype","linear"));
		
	}
	
}
