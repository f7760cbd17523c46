/*
 * Shows one chapter of missions at a time and pages through a fixed number of chapters. Goto loads
 * the chapter's missions into missionInfoAdapter, sets the arrows, title and background, and is
 * the path shared by Reset, Next and Last.
 */
using UnityEngine;
using Jalrinor.UI;

public class MissionGroupAdapter : MonoBehaviour
{
	public Camera uiCamera;
	public UILabel startCountLabel;
	public UISprite next;
	public UISprite last;
	public UILabel chapter;
	public UISprite bg;

	public int currentIndex;

	public int totalCount = 10;

	public MissionInfoAdapter missionInfoAdapter;

	public void Awake(){

		Init();
	}

	public void Init(){

		if(SysInfoManager.IsSysLevelHigh){
			totalCount = 10;
		}else{
			totalCount = 10;
		}

		startCountLabel.text = ShooterData.Instance.GetMissionStarCount().ToString();
	}

	public void Reset(){

		Goto (currentIndex);
	}

	public void Next(){
			 
		Goto(currentIndex+1);
	}

	public void Last(){

		Goto(currentIndex-1);
	}

	/// <summary>
	/// Indices wrap: with totalCount 10, -1 becomes 9 and 10 becomes 0. The first chapter hides the
	/// back arrow and the final chapter hides the next arrow.
	/// </summary>
	public void Goto(int index){

		if (index < 0) {
			index += totalCount;
		} else if (index >= totalCount) {
			index %= totalCount;
		}

		// Mission data is requested by 1-based chapter number, so index 0 loads chapter 1.
		missionInfoAdapter.Items = ShooterData.Instance.GetMissionInfos (index+1);
		missionInfoAdapter.Reset ();

		if(index == 0){

			next.enabled = true;
			last.enabled = false;
			next.gameObject.SetActiveRecursively(true);
			last.gameObject.SetActiveRecursively(false);
		}else if(index == totalCount-1){

			next.enabled = false;
			last.enabled = true;
			next.gameObject.SetActiveRecursively(false);
			last.gameObject.SetActiveRecursively(true);
		}else{

			next.enabled = true;
			last.enabled = true;
			next.gameObject.SetActiveRecursively(true);
			last.gameObject.SetActiveRecursively(true);
		}

		currentIndex = index;
		chapter.text = string.Format("Chapter {0}",index+1);

		// The background shows only while the adapter reports no download.
		bg.enabled = !missionInfoAdapter.isDownload;
	} 
}
