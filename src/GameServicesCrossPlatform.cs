using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms.Impl;

#if !UNITY_EDITOR && UNITY_ANDROID
using Prime31;
#endif

public class GameServicesCrossPlatform  {
	
    private const string leaderboard_id = "YOUR_LEADERBOARD_ID";
	private static GameServicesCrossPlatform _instance;

    public bool authenticated { get; private set; }
	
	public GameServicesCrossPlatform() {
		Debug.Log( "#GAMES_SERVICES Constructor" );
		
    	Prime31.PlayGameServices.enableDebugLog(true);
		
			Prime31.GPGManager.authenticationSucceededEvent += AuthenticationSucceededEvent_GP;
			Prime31.GPGManager.authenticationFailedEvent += AuthenticationFailedEvent_GP;

			Prime31.GPGManager.submitScoreSucceededEvent += SubmitScoreSucceededEvent_GP;
			Prime31.GPGManager.submitScoreFailedEvent += SubmitScoreFailedEvent_GP;
		
        authenticated = false;
        Authenticate();
	}
    ~GameServicesCrossPlatform() {
    }

	public static GameServicesCrossPlatform Instance() {
		
		if (_instance == null) {
			_instance = new GameServicesCrossPlatform();
		}
		
		return _instance;
	}

    private void Authenticate()
    {
                Debug.Log("#GAMES_SERVICES Authenticate");
                Debug.Log("#GAMES_SERVICES Going to authenticate android");
                Prime31.PlayGameServices.authenticate();
    }

    public void EnterScore()
    {
         Debug.Log("#GAMES_SERVICES EnterScore (" + authenticated + ")");
        if(!authenticated)
        {
            Authenticate();
            return;
        }

        if(DataModule.Instance(false).GetCurrentHighScore() <= 0)
        {
            return;
        }

            Prime31.PlayGameServices.submitScore(leaderboard_id, DataModule.Instance(false).GetCurrentHighScore(), string.Empty);
    }

    public void ShowLeaderboard()
    {
                Prime31.PlayGameServices.showLeaderboard(leaderboard_id);
    }


#region ios stuff
    private void AuthenticationCompletedEvent_iOS(bool success)
    {
             if (success)
             {
                 Debug.Log("#GAMES_SERVICES: Authenticated user '" + Social.localUser.userName + "', id:'" + Social.localUser.id + "'");
                 authenticated = true;
                 EnterScore();
             }
             else
             {
                 Debug.Log("#GAMES_SERVICES: Failed to authenticate");
                 authenticated = false;
             }
     }
#endregion

#region android stuff
     public void AuthenticationSucceededEvent_GP(string userId)
     {
             Debug.Log("#GAMES_SERVICES: Authenticated user '" + userId + "'");
             authenticated = true;
             EnterScore();
     }

     public void AuthenticationFailedEvent_GP(string userId)
     {
             Debug.Log("#GAMES_SERVICES: Failed to authenticate '" + userId + "'" );
             authenticated = false;
     }

     public void SubmitScoreSucceededEvent_GP(string leaderboardId, Dictionary<string, object> dict)
     {
         Debug.Log("#GAMES_SERVICES: submit score to '" + leaderboardId + "' succeeded" );
     }
     public void SubmitScoreFailedEvent_GP(string leaderboardId, string error)
     {
         Debug.Log("#GAMES_SERVICES: submit score to '" + leaderboardId + "' failed: '" + error + "'" );
     }
#endregion

}
