using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Jalsato;

#if UNITY_IPHONE
public class JalsatoManager : MonoBehaviour {

	string id;
	string userName;
	User localUser;
	string mResult;
	public bool jalsatoEnabled = true;

	void Awake() {
		if (jalsatoEnabled){
			Platform.Initialize();
		}else{
			Debug.Log("Destroying Jalsato");
			Destroy(gameObject);
		}

	}

	// Use this for initialization
	void Start () {
		Debug.Log("Starting Jalsato");
		Authorizer.Login(delegate(User user) {
			Debug.Log(string.Format("C# onLogin user = {0}", user.userName));
		});

		Debug.Log("Load Leaderboard ID");
		mResult			= string.Empty;
		Leaderboard.LoadLeaderboards(1, ushort.MaxValue, delegate(ILeaderboard[] lbs) {
			m_LeaderBoard = (Leaderboard) lbs[0];
			
			Debug.Log("ToString : " + m_LeaderBoard.ToString());

			m_LBId	= lbs[0].id;
			foreach (ILeaderboard lb in lbs) {
				mResult		+= "ID : " + lb.id + " Title : " + lb.title + "\n";
			}
		});
		
		id  	= null;
		userName= null;
	}

	public void ShowWidget(){
		if (Authorizer.IsAuthorized()) 
		{
		}else 
		{
			Debug.Log("User not authorised");
		}
	}

	public void HideWidget(){
		Widget.Dismiss ();
	}

	public void ShowLeaderBoard(){
		string gotToken = Authorizer.GetOAuthAccessToken();
		if (gotToken == null) { //Problem with local user detection in simulator, workaround
			localUser = null;
		}
		if (localUser == null) {
			localUser = Platform.GetLocalUser (); 
		}
		if (localUser != null) {
			id			= localUser.id;
			userName 	= localUser.userName; 
		}
		
		if (id != null) 
		{
			// return object Hashtable
			parameters = new Hashtable();
			// pass key and value of params
			parameters.Add("app_id", CONSTANTS.APPLICATION_ID);
			parameters.Add("user_id", id);
			parameters.Add("KeyMode", "2");
			// pass hash conatining params
			Dashboard.Launch(parameters);			
		}
	}

	Leaderboard m_LeaderBoard;
	string m_LBId;
	Score m_Score;
	Hashtable parameters;

	public void ReportScore(int _score)
	{
		Score score = new Score(CONSTANTS.LEADER_BOARD_ID_NUMERICAL_VALUE, _score);
		score.ReportScore(delegate(bool success) {
			mResult = "ReportScore(point) = " + _score + " " + success;			
		});
	}
}
#endif
