public class CONSTANTS
{
	//addtional JALSATO USE

	public static string USER_ID = "(user ID)";
	/// <summary>
	/// Sent as app_id when the dashboard is launched.
	/// </summary>
	public static string APPLICATION_ID = "(application ID)";
	/// <summary>
	/// Every score passed to JalsatoManager.ReportScore is reported to this leaderboard ID.
	/// </summary>
	public static string LEADER_BOARD_ID_NUMERICAL_VALUE = "1620";
	public static string FRIEND1_ID = "(friend user ID)";
	public static string FRIEND2_ID = "(friend user ID)";
	public static string FRIEND3_ID = "(friend user ID)";
	public static string FRIEND4_ID = "(friend user ID)";
	public static string IGNORING_ID = "(ignored user ID)";
	public static string LEADER_BOARD_ID_TIME_SECONDS = "(leader board ID)";
	public static string LEADER_BOARD_ID_TIME_MINUTES = "(leader board ID)";
	public static string LEADER_BOARD_ID_TIME_HOURS = "(leader board ID)";
	public static string WALLET_CALLBACK_URL = "(callback URL)";

	//end
}
