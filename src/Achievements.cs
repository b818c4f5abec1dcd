/*
 * Activates the Play Games platform and signs the local user in on construction; on success it
 * loads the achievement list into a field through chained callbacks. Because sign-in and loading
 * are asynchronous, the achievements array stays null until that loading finishes with a non-empty
 * result. addAchievement turns an enum value into its GPGSIds identifier and reports 100 percent
 * progress for it. showAchievements opens the platform's achievements screen.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Achievements {

	//attributi
	IAchievement[] achievements;
	static System.Action<bool> sg;

	//costruttore
	public Achievements() {
		
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate(processAuthentication);

	}
    public enum ACHIEVEMENTS
    {
        BountyHunter,
        Mercenary,
        Legend,
        GodLike,
        TheCollector,
    }
    //metodi 
    void processAuthentication(bool success) {
		
		if(success) {

			Debug.Log("Authenticated, checking achievements");
			Social.LoadAchievements(processLoadedAchievements);

		} else
			Debug.Log("Failed to authenticate");

	}
	void processLoadedAchievements(IAchievement[] loadedAchievements) {
		
		// An empty result leaves the stored array unchanged rather than replacing it.
		if(loadedAchievements.Length == 0)
			Debug.Log("Error: no achievements found");
		else {
			achievements = loadedAchievements;
			Debug.Log("Got " + loadedAchievements.Length + " achievements");
		}

	}
	public void addAchievement(ACHIEVEMENTS achievement)
    {
        string id = string.Empty;
        
        
        switch (achievement) {
            case ACHIEVEMENTS.BountyHunter:
                id = GPGSIds.achievement_bounty_hunter;
                break;
            case ACHIEVEMENTS.Mercenary:
                id = GPGSIds.achievement_mercenary;
                break;
            case ACHIEVEMENTS.Legend:
                id = GPGSIds.achievement_legend;
                break;
            case ACHIEVEMENTS.GodLike:
                id = GPGSIds.achievement_god_like;
                break;
            case ACHIEVEMENTS.TheCollector:
                id = GPGSIds.achievement_the_collector;
                break;
        }
        if(id != null) { 
        // Progress 100.0 marks the achievement as fully complete in one report.
        Social.ReportProgress(id, 100.0f, (bool result) => {
				if(result) {
					Debug.Log("Successfully reported achievement progress");
				}
				else
					Debug.Log("Failed to report achievement");
		});
        }
	}
	public void showAchievements() {
		Social.ShowAchievementsUI();
	}


}
